using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A postal address.
    /// </summary>
    public class Address : EntityObject
    {
        /// <summary>
        /// Street line.
        /// </summary>
        public string Address1
        {
            get { return GetColumnValue<string>("Address1"); }
        }

        /// <summary>
        /// City.
        /// </summary>
        public string City
        {
            get { return GetColumnValue<string>("City"); }
        }

        /// <summary>
        /// State.
        /// </summary>
        public string State
        {
            get { return GetColumnValue<string>("State"); }
        }

        /// <summary>
        /// ZIP code.
        /// </summary>
        public string Zip
        {
            get { return GetColumnValue<string>("Zip"); }
        }

        /// <summary>
        /// The address on one line.
        /// </summary>
        public string AddressString
        {
            get { return (Address1 + ", " + City + ", " + State + " " + Zip).Trim(' ', ','); }
        }
    }
}
