using cyviRix.Prm.Client.UI.Report;
using FrameworkBO.Util.ClincalDocument.ClinicalInformationReconciliation.PrmProblem;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.PrmProblem
{
    /// <summary>
    /// Shows a PrmHistoryProblem of the chart in a reconcile view.
    /// </summary>
    public class PrmHistoryProblemHtml
    {
        /// <summary>
        /// The detail of <paramref name="prmHistoryProblem"/> as an HTML table; "" for none.
        /// </summary>
        public string ViewHtml(PrmHistoryProblem prmHistoryProblem, ObjectContext objectContext)
        {
            if (prmHistoryProblem == null)
            {
                return string.Empty;
            }
            return new HtmlWriter().DetailTable("Name", prmHistoryProblem.Name, "Code", prmHistoryProblem.Code, "Onset", prmHistoryProblem.OnsetDate, "Resolved", prmHistoryProblem.ResolvedDate, "Status", prmHistoryProblem.Status);
        }
    }
}
