using System;

namespace FrameworkBO.Util.ClincalDocument.ClinicalInformationReconciliation.PrmProblem
{
    /// <summary>
    /// A problem of the patient's chart.
    /// </summary>
    public class PrmHistoryProblem
    {
        /// <summary>The problem.</summary>
        public string Name { get; set; }

        /// <summary>Its code (SNOMED CT or ICD-10).</summary>
        public string Code { get; set; }

        /// <summary>When it began.</summary>
        public DateTime? OnsetDate { get; set; }

        /// <summary>When it was resolved.</summary>
        public DateTime? ResolvedDate { get; set; }

        /// <summary>Active or resolved.</summary>
        public string Status { get; set; }
    }
}
