using System;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.VaccineAdministration.ImmunizationReconciliation
{
    /// <summary>
    /// An immunization received from a registry or a clinical document.
    /// </summary>
    public class ReceivedHistoryImmunization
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

        /// <summary>The registry or document it came from.</summary>
        public string Source { get; set; }

        /// <summary>
        /// The detail of <paramref name="receivedHistoryImmunization"/> as an HTML table; "" for none.
        /// </summary>
        public static string ViewHtml(ReceivedHistoryImmunization receivedHistoryImmunization, ObjectContext objectContext)
        {
            if (receivedHistoryImmunization == null)
            {
                return string.Empty;
            }
            return new HtmlWriter().DetailTable("Vaccine", receivedHistoryImmunization.Vaccine, "CVX", receivedHistoryImmunization.CvxCode, "Administered", receivedHistoryImmunization.AdministeredDate, "Lot", receivedHistoryImmunization.LotNumber, "Manufacturer", receivedHistoryImmunization.Manufacturer, "Source", receivedHistoryImmunization.Source);
        }
    }
}
