using System;
using System.Collections.Generic;

namespace FrameworkBO.FNC
{
    /// <summary>A provider (or medical services provider) to send documents about the patient at checkout, with the documents.</summary>
    public class SummaryRecipientProvider
    {
        public SummaryRecipientProvider(Guid recipientProviderUid, Guid patientProviderRelationshipUid, bool isMedicalServicesProvider)
        {
            RecipientProviderUid = recipientProviderUid;
            PatientProviderRelationshipUid = patientProviderRelationshipUid;
            IsMedicalServicesProvider = isMedicalServicesProvider;
            FormattingCDADocumentList = new List<SummaryFormattingCDADocument>();
        }

        public Guid RecipientProviderUid { get; private set; }

        public Guid PatientProviderRelationshipUid { get; private set; }

        /// <summary>True when the recipient is a medical services provider (a company).</summary>
        public bool IsMedicalServicesProvider { get; private set; }

        public List<SummaryFormattingCDADocument> FormattingCDADocumentList { get; set; }
    }
}
