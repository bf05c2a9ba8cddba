using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider's practice data (keyed by the provider's person).
    /// </summary>
    [EntityTable(PrimaryKey = "PersonUid")]
    public class Provider : EntityObject
    {
        /// <summary>
        /// The provider's person.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The person named by <see cref="PersonUid"/>.
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PersonUid"); }
        }

        public ListSpecialty Specialty
        {
            get { return GetRelatedObject<ListSpecialty>("SpecialtyUid"); }
        }

        public ServiceSite DefaultServiceSite
        {
            get { return GetRelatedObject<ServiceSite>("DefaultServiceSiteUid"); }
        }

        public Guid SpecialtyUid
        {
            get { return GetColumnValue<Guid>("SpecialtyUid"); }
        }

        public Guid DefaultServiceSiteUid
        {
            get { return GetColumnValue<Guid>("DefaultServiceSiteUid"); }
        }

        /// <summary>
        /// The organization the provider bills under; Guid.Empty for none.
        /// </summary>
        public Guid OrganizationUid
        {
            get { return GetColumnValue<Guid>("OrganizationUid"); }
        }

        /// <summary>
        /// True when the provider no longer works for the practice.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
        }

        /// <summary>
        /// The provider who bills for this provider's work; Guid.Empty: the provider.
        /// </summary>
        public Guid DefaultBillingProviderUid
        {
            get { return GetColumnValue<Guid>("DefaultBillingProviderUid"); }
            set { SetColumnValue("DefaultBillingProviderUid", value); }
        }
    }
}
