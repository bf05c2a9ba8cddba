using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider of care, in the practice or referred to.
    /// </summary>
    public class Provider : ProviderBase
    {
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

        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        public Guid SpecialtyUid
        {
            get { return GetColumnValue<Guid>("SpecialtyUid"); }
        }

        public Guid DefaultServiceSiteUid
        {
            get { return GetColumnValue<Guid>("DefaultServiceSiteUid"); }
        }
    }
}
