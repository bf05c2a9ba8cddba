using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The practice's name, address and phone.
    /// </summary>
    public class PracticeSettings : EntityObject
    {
        /// <summary>
        /// The settings' uid.
        /// </summary>
        public Guid PracticeSettingsUid
        {
            get { return GetColumnValue<Guid>("PracticeSettingsUid"); }
        }

        /// <summary>
        /// The practice's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The practice's address: street line.
        /// </summary>
        public string MainAddress1
        {
            get { return GetColumnValue<string>("MainAddress1"); }
            set { SetColumnValue("MainAddress1", value); }
        }

        /// <summary>
        /// The practice's address: second line.
        /// </summary>
        public string MainAddress2
        {
            get { return GetColumnValue<string>("MainAddress2"); }
            set { SetColumnValue("MainAddress2", value); }
        }

        /// <summary>
        /// The practice's address: city.
        /// </summary>
        public string MainCity
        {
            get { return GetColumnValue<string>("MainCity"); }
            set { SetColumnValue("MainCity", value); }
        }

        /// <summary>
        /// The practice's address: state.
        /// </summary>
        public string MainState
        {
            get { return GetColumnValue<string>("MainState"); }
            set { SetColumnValue("MainState", value); }
        }

        /// <summary>
        /// The practice's address: ZIP code.
        /// </summary>
        public string MainZip
        {
            get { return GetColumnValue<string>("MainZip"); }
            set { SetColumnValue("MainZip", value); }
        }

        /// <summary>
        /// The practice's phone.
        /// </summary>
        public string MainPhoneNumber
        {
            get { return GetColumnValue<string>("MainPhoneNumber"); }
            set { SetColumnValue("MainPhoneNumber", value); }
        }

        /// <summary>
        /// The practice's address; null when none is set.
        /// </summary>
        public Address MainAddress
        {
            get { return IsDBNullValue("MainAddress1") ? null : new Address(MainAddress1, MainAddress2, MainCity, MainState, MainZip); }
        }

        /// <summary>
        /// The practice's phone; null when none is set.
        /// </summary>
        public Phone MainPhone
        {
            get { return IsDBNullValue("MainPhoneNumber") ? null : new Phone(MainPhoneNumber, "Main", false); }
        }
    }
}
