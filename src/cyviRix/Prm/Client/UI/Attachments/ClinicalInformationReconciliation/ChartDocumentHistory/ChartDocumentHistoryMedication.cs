using System;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ChartDocumentHistory
{
    /// <summary>
    /// A medication read from a received clinical document.
    /// </summary>
    public class ChartDocumentHistoryMedication
    {
        /// <summary>The drug.</summary>
        public string Name { get; set; }

        /// <summary>Its RxNorm code.</summary>
        public string RxNormCode { get; set; }

        /// <summary>The patient directions.</summary>
        public string Instructions { get; set; }

        /// <summary>When it was started.</summary>
        public DateTime? StartDate { get; set; }

        /// <summary>When it was stopped.</summary>
        public DateTime? StopDate { get; set; }

        /// <summary>Active or completed.</summary>
        public string Status { get; set; }

        /// <summary>The document it was read from.</summary>
        public string Source { get; set; }

        /// <summary>
        /// The detail of <paramref name="chartDocumentHistoryMedication"/> as an HTML table; "" for none.
        /// </summary>
        public static string ViewHtml(ChartDocumentHistoryMedication chartDocumentHistoryMedication, ObjectContext objectContext)
        {
            if (chartDocumentHistoryMedication == null)
            {
                return string.Empty;
            }
            return new HtmlWriter().DetailTable("Name", chartDocumentHistoryMedication.Name, "RxNorm", chartDocumentHistoryMedication.RxNormCode, "Instructions", chartDocumentHistoryMedication.Instructions, "Start Date", chartDocumentHistoryMedication.StartDate, "Stop Date", chartDocumentHistoryMedication.StopDate, "Status", chartDocumentHistoryMedication.Status, "Source", chartDocumentHistoryMedication.Source);
        }
    }
}
