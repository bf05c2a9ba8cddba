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
        /// The address's uid.
        /// </summary>
        public Guid AddressUid
        {
            get { return GetColumnValue<Guid>("AddressUid"); }
        }

        /// <summary>
        /// The street line.
        /// </summary>
        public string Address1
        {
            get { return GetColumnValue<string>("Address1"); }
            set { SetColumnValue("Address1", value); }
        }

        /// <summary>
        /// The second line.
        /// </summary>
        public string Address2
        {
            get { return GetColumnValue<string>("Address2"); }
            set { SetColumnValue("Address2", value); }
        }

        /// <summary>
        /// The city.
        /// </summary>
        public string City
        {
            get { return GetColumnValue<string>("City"); }
            set { SetColumnValue("City", value); }
        }

        /// <summary>
        /// The state.
        /// </summary>
        public string State
        {
            get { return GetColumnValue<string>("State"); }
            set { SetColumnValue("State", value); }
        }

        /// <summary>
        /// The ZIP code.
        /// </summary>
        public string Zip
        {
            get { return GetColumnValue<string>("Zip"); }
            set { SetColumnValue("Zip", value); }
        }

        /// <summary>
        /// The address on one line: street lines, city, state and ZIP code.
        /// </summary>
        public string FullAddress
        {
            get
            {
                string street = string.IsNullOrEmpty(Address2) ? Address1 : Address1 + " " + Address2;
                return (street + ", " + City + ", " + State + " " + Zip).Trim(' ', ',');
            }
        }
    }
}
