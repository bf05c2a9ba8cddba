using System;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.VaccineAdministration.ImmunizationReconciliation
{
    /// <summary>
    /// An immunization of the patient's chart.
    /// </summary>
    public class PrmHistoryImmunization
    {
        /// <summary>The vaccine.</summary>
        public string Vaccine { get; set; }

        /// <summary>Its CVX code.</summary>
        public string CvxCode { get; set; }

        /// <summary>When it was given.</summary>
        public DateTime? AdministeredDate { get; set; }

        /// <summary>The lot.</summary>
        public string LotNumber { get; set; }

        /// <summary>The maker.</summary>
        public string Manufacturer { get; set; }

        /// <summary>Who gave it.</summary>
        public string AdministeredBy { get; set; }

        /// <summary>
        /// The detail of <paramref name="prmHistoryImmunization"/> as an HTML table; "" for none.
        /// </summary>
        public static string ViewHtml(PrmHistoryImmunization prmHistoryImmunization, ObjectContext objectContext)
        {
            if (prmHistoryImmunization == null)
            {
                return string.Empty;
            }
            return new HtmlWriter().DetailTable("Vaccine", prmHistoryImmunization.Vaccine, "CVX", prmHistoryImmunization.CvxCode, "Administered", prmHistoryImmunization.AdministeredDate, "Lot", prmHistoryImmunization.LotNumber, "Manufacturer", prmHistoryImmunization.Manufacturer, "Administered By", prmHistoryImmunization.AdministeredBy);
        }
    }
}
