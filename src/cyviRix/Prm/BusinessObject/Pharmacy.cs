using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A pharmacy.
    /// </summary>
    public class Pharmacy : EntityObject
    {
        /// <summary>
        /// The pharmacy's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// Its address.
        /// </summary>
        public Guid AddressUid
        {
            get { return GetColumnValue<Guid>("AddressUid"); }
        }

        /// <summary>
        /// Its address.
        /// </summary>
        public Address Address
        {
            get { return GetRelatedObject<Address>("AddressUid"); }
        }

        /// <summary>
        /// Its main phone.
        /// </summary>
        public Guid Phone1Uid
        {
            get { return GetColumnValue<Guid>("Phone1Uid"); }
        }

        /// <summary>
        /// Its main phone.
        /// </summary>
        public Phone Phone1
        {
            get { return GetRelatedObject<Phone>("Phone1Uid"); }
        }
    }
}
