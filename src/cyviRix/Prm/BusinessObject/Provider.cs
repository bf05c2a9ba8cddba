using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider of the practice.
    /// </summary>
    public class Provider : ProviderBase
    {
        /// <summary>
        /// The provider's person.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The provider's person.
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PersonUid"); }
        }

        /// <summary>
        /// The organization the provider bills under; Guid.Empty for none.
        /// </summary>
        public Guid OrganizationUid
        {
            get { return GetColumnValue<Guid>("OrganizationUid"); }
        }
    }
}
