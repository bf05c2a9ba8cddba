using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient's consent to the practice sharing data with an outside partner.
    /// </summary>
    public class PatientConsent : EntityObject
    {
        /// <summary>
        /// The consent's uid.
        /// </summary>
        public Guid PatientConsentUid
        {
            get { return GetColumnValue<Guid>("PatientConsentUid"); }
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
        /// The partner.
        /// </summary>
        public Guid IntegrationPartnerUid
        {
            get { return GetColumnValue<Guid>("IntegrationPartnerUid"); }
            set { SetColumnValue("IntegrationPartnerUid", value); }
        }

        /// <summary>
        /// True when the patient agreed.
        /// </summary>
        public bool Consented
        {
            get { return GetColumnValue<bool>("Consented"); }
            set { SetColumnValue("Consented", value); }
        }
    }
}
