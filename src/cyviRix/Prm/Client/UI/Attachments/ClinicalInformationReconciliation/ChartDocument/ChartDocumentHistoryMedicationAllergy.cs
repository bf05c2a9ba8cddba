using System;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ChartDocument
{
    /// <summary>
    /// An allergy or intolerance read from a received clinical document.
    /// </summary>
    public class ChartDocumentHistoryMedicationAllergy
    {
        /// <summary>The substance the patient reacts to.</summary>
        public string Allergen { get; set; }

        /// <summary>The reaction.</summary>
        public string Reaction { get; set; }

        /// <summary>The severity.</summary>
        public string Severity { get; set; }

        /// <summary>When it began.</summary>
        public DateTime? OnsetDate { get; set; }

        /// <summary>Active, inactive or resolved.</summary>
        public string Status { get; set; }

        /// <summary>The document it was read from.</summary>
        public string Source { get; set; }

        /// <summary>
        /// The detail of <paramref name="chartDocumentHistoryMedicationAllergy"/> as an HTML table; "" for none.
        /// </summary>
        public static string ViewHtml(ChartDocumentHistoryMedicationAllergy chartDocumentHistoryMedicationAllergy, ObjectContext objectContext)
        {
            if (chartDocumentHistoryMedicationAllergy == null)
            {
                return string.Empty;
            }
            return new HtmlWriter().DetailTable("Allergen", chartDocumentHistoryMedicationAllergy.Allergen, "Reaction", chartDocumentHistoryMedicationAllergy.Reaction, "Severity", chartDocumentHistoryMedicationAllergy.Severity, "Onset", chartDocumentHistoryMedicationAllergy.OnsetDate, "Status", chartDocumentHistoryMedicationAllergy.Status, "Source", chartDocumentHistoryMedicationAllergy.Source);
        }
    }
}
