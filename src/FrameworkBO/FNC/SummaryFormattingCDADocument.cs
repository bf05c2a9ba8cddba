using System;

namespace FrameworkBO.FNC
{
    /// <summary>
    /// A document to send a recipient provider at checkout: a formatting model (generated from its
    /// root object) or a CDA section, with the object it is made from (its container).
    /// </summary>
    public class SummaryFormattingCDADocument
    {
        public string Name { get; set; }

        /// <summary>The patient, visit or visit procedure the document is made from.</summary>
        public Guid ContainerUid { get; set; }

        public Guid CDASectionUid { get; set; }

        /// <summary>True for a CDA section.</summary>
        public bool IsCDA { get; set; }

        /// <summary>The kind of attachment the document is kept as.</summary>
        public Guid AttachmentTypeUid { get; set; }

        public Guid FormattingTemplateUid { get; set; }

        /// <summary>What a formatting model's document is generated from.</summary>
        public string RootObjectType { get; set; }

        public Guid PatientProviderRelationshipUid { get; set; }

        public Guid PatientReferralUid { get; set; }
    }
}
