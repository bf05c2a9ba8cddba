using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider who sees a patient during a stay at another site.
    /// </summary>
    public class RelHospitalRoundProvider : EntityObject
    {
        /// <summary>
        /// The stay.
        /// </summary>
        public Guid HospitalRoundUid
        {
            get { return GetColumnValue<Guid>("HospitalRoundUid"); }
        }

        /// <summary>
        /// The provider.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
        }

        /// <summary>
        /// The provider.
        /// </summary>
        public Provider Provider
        {
            get { return GetRelatedObject<Provider>("ProviderUid"); }
        }

        /// <summary>
        /// When the link was changed last.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get { return GetColumnValue<DateTime>("LastModifiedDate"); }
        }
    }
}
