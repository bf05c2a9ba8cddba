using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.PrmMedicationAllergy
{
    /// <summary>
    /// Shows a PrmHistoryMedicationAllergy of the chart in a reconcile view.
    /// </summary>
    public class PrmHistoryMedicationAllergyHtml
    {
        /// <summary>
        /// The detail of <paramref name="prmHistoryMedicationAllergy"/> as an HTML table; "" for none.
        /// </summary>
        public string ViewHtml(PrmHistoryMedicationAllergy prmHistoryMedicationAllergy, ObjectContext objectContext)
        {
            if (prmHistoryMedicationAllergy == null)
            {
                return string.Empty;
            }
            return new HtmlWriter().DetailTable("Allergen", prmHistoryMedicationAllergy.Allergen, "Reaction", prmHistoryMedicationAllergy.Reaction, "Severity", prmHistoryMedicationAllergy.Severity, "Onset", prmHistoryMedicationAllergy.OnsetDate, "Status", prmHistoryMedicationAllergy.Status);
        }
    }
}
