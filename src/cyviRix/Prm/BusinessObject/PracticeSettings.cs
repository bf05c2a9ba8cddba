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
        /// The practice's address.
        /// </summary>
        public Guid MainAddressUid
        {
            get { return GetColumnValue<Guid>("MainAddressUid"); }
            set { SetColumnValue("MainAddressUid", value); }
        }

        /// <summary>
        /// The practice's address.
        /// </summary>
        public Address MainAddress
        {
            get { return GetRelatedObject<Address>("MainAddressUid"); }
        }

        /// <summary>
        /// The practice's phone.
        /// </summary>
        public Guid MainPhoneUid
        {
            get { return GetColumnValue<Guid>("MainPhoneUid"); }
            set { SetColumnValue("MainPhoneUid", value); }
        }

        /// <summary>
        /// The practice's phone.
        /// </summary>
        public Phone MainPhone
        {
            get { return GetRelatedObject<Phone>("MainPhoneUid"); }
        }
    }
}
