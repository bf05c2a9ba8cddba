using System;

namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.PrmMedicationAllergy
{
    /// <summary>
    /// An allergy of the patient's chart.
    /// </summary>
    public class PrmHistoryMedicationAllergy
    {
        /// <summary>The substance the patient reacts to.</summary>
        public string Allergen { get; set; }

        /// <summary>The reaction.</summary>
        public string Reaction { get; set; }

        /// <summary>The severity.</summary>
        public string Severity { get; set; }

        /// <summary>When it began.</summary>
        public DateTime? OnsetDate { get; set; }

        /// <summary>Active or inactive.</summary>
        public string Status { get; set; }
    }
}
