using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A phone number.
    /// </summary>
    public class Phone : EntityObject
    {
        /// <summary>
        /// The phone's uid.
        /// </summary>
        public Guid PhoneUid
        {
            get { return GetColumnValue<Guid>("PhoneUid"); }
        }

        /// <summary>
        /// The number.
        /// </summary>
        public string PhoneNumber
        {
            get { return GetColumnValue<string>("PhoneNumber"); }
            set { SetColumnValue("PhoneNumber", value); }
        }

        /// <summary>
        /// The kind of phone (home, work, cell).
        /// </summary>
        public string PhoneType
        {
            get { return GetColumnValue<string>("PhoneType"); }
            set { SetColumnValue("PhoneType", value); }
        }

        /// <summary>
        /// True when the number takes text messages.
        /// </summary>
        public bool SmsEnabled
        {
            get { return GetColumnValue<bool>("SmsEnabled"); }
            set { SetColumnValue("SmsEnabled", value); }
        }
    }
}
