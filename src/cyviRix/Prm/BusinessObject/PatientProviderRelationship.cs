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

        /// <summary>
        /// The company, when the provider is a medical services provider (Guid.Empty otherwise).
        /// </summary>
        public Guid MedicalServicesProviderUid
        {
            get { return GetColumnValue<Guid>("MedicalServicesProviderUid"); }
            set { SetColumnValue("MedicalServicesProviderUid", value); }
        }

        /// <summary>
        /// The last day the relationship is in force (null: open).
        /// </summary>
        public DateTime? CareTypeActiveUntil
        {
            get { return GetColumnValue<DateTime?>("CareTypeActiveUntil"); }
            set { SetColumnValue("CareTypeActiveUntil", value); }
        }

        /// <summary>
        /// The provider.
        /// </summary>
        public Provider Provider
        {
            get { return GetRelatedObject<Provider>("ProviderUid"); }
        }

        /// <summary>
        /// The medical services provider.
        /// </summary>
        public MedicalServicesProvider MedicalServicesProvider
        {
            get { return GetRelatedObject<MedicalServicesProvider>("MedicalServicesProviderUid"); }
        }

        /// <summary>
        /// The documents the provider gets about the patient.
        /// </summary>
        public IEntityObjectList<RelPatientProviderCDAFormatting> RelPatientProviderCDAFormattingPatientProviderRelationship
        {
            get { return GetRelatedObjects<RelPatientProviderCDAFormatting>("PatientProviderRelationshipUid"); }
        }
    }
}
