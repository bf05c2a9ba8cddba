using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A document a provider gets about a patient: a formatting model or a CDA section.
    /// </summary>
    public class RelPatientProviderCDAFormatting : EntityObject
    {
        /// <summary>
        /// The entry's uid.
        /// </summary>
        public Guid RelPatientProviderCDAFormattingUid
        {
            get { return GetColumnValue<Guid>("RelPatientProviderCDAFormattingUid"); }
        }

        /// <summary>
        /// The provider's relationship to the patient.
        /// </summary>
        public Guid PatientProviderRelationshipUid
        {
            get { return GetColumnValue<Guid>("PatientProviderRelationshipUid"); }
            set { SetColumnValue("PatientProviderRelationshipUid", value); }
        }

        /// <summary>
        /// The formatting model (Guid.Empty for a CDA section).
        /// </summary>
        public Guid FormattingTemplateUid
        {
            get { return GetColumnValue<Guid>("FormattingTemplateUid"); }
            set { SetColumnValue("FormattingTemplateUid", value); }
        }

        /// <summary>
        /// The CDA section (Guid.Empty for a formatting model).
        /// </summary>
        public Guid CDASectionUid
        {
            get { return GetColumnValue<Guid>("CDASectionUid"); }
            set { SetColumnValue("CDASectionUid", value); }
        }
    }
}
