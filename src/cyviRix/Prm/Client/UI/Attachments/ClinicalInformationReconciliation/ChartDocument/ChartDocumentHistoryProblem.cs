using System;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ChartDocument
{
    /// <summary>
    /// A problem read from a received clinical document.
    /// </summary>
    public class ChartDocumentHistoryProblem
    {
        /// <summary>The problem.</summary>
        public string Name { get; set; }

        /// <summary>Its code (SNOMED CT or ICD-10).</summary>
        public string Code { get; set; }

        /// <summary>When it began.</summary>
        public DateTime? OnsetDate { get; set; }

        /// <summary>When it was resolved.</summary>
        public DateTime? ResolvedDate { get; set; }

        /// <summary>Active, inactive or resolved.</summary>
        public string Status { get; set; }

        /// <summary>The document it was read from.</summary>
        public string Source { get; set; }

        /// <summary>
        /// The detail of <paramref name="chartDocumentHistoryProblem"/> as an HTML table; "" for none.
        /// </summary>
        public static string ViewHtml(ChartDocumentHistoryProblem chartDocumentHistoryProblem, ObjectContext objectContext)
        {
            if (chartDocumentHistoryProblem == null)
            {
                return string.Empty;
            }
            return new HtmlWriter().DetailTable("Name", chartDocumentHistoryProblem.Name, "Code", chartDocumentHistoryProblem.Code, "Onset", chartDocumentHistoryProblem.OnsetDate, "Resolved", chartDocumentHistoryProblem.ResolvedDate, "Status", chartDocumentHistoryProblem.Status, "Source", chartDocumentHistoryProblem.Source);
        }
    }
}
