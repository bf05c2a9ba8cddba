using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A phone number.
    /// </summary>
    public class Phone : EntityObject
    {
        public string PhoneNumber
        {
            get { return GetColumnValue<string>("PhoneNumber"); }
        }

        /// <summary>
        /// The number.
        /// </summary>
        public string Number
        {
            get { return GetColumnValue<string>("Number"); }
        }

        /// <summary>
        /// Its kind (work, fax, mobile, ...).
        /// </summary>
        public string PhoneType
        {
            get { return GetColumnValue<string>("PhoneType"); }
        }

        /// <summary>
        /// The number with its kind.
        /// </summary>
        public string PhoneAndType
        {
            get { return string.IsNullOrEmpty(PhoneType) ? Number : Number + " (" + PhoneType + ")"; }
        }
    }
}
