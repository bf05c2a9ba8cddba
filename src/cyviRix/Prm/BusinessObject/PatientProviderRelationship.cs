using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider's relationship to a patient (care type, referral).
    /// </summary>
    public class PatientProviderRelationship : EntityObject
    {
        /// <summary>
        /// The relationship's uid.
        /// </summary>
        public Guid PatientProviderRelationshipUid
        {
            get { return GetColumnValue<Guid>("PatientProviderRelationshipUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The provider.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
            set { SetColumnValue("ProviderUid", value); }
        }

        /// <summary>
        /// The kind of care the provider gives.
        /// </summary>
        public Guid ProviderCareTypeUid
        {
            get { return GetColumnValue<Guid>("ProviderCareTypeUid"); }
            set { SetColumnValue("ProviderCareTypeUid", value); }
        }
    }
}
