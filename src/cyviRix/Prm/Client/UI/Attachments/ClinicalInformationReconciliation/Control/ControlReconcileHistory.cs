using System.Windows.Forms;
using cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.ConnectableList;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.Control
{
    /// <summary>
    /// Reconciles the history items of a received document (left list) with the chart's own
    /// (right list); its browser shows the detail of the selected items through the reconcile
    /// view handlers.
    /// </summary>
    public class ControlReconcileHistory : PrmUserControl
    {
        /// <summary>
        /// A reconcile view working in <paramref name="form"/>'s object context (its browser's
        /// Tag, where the handlers read it).
        /// </summary>
        public ControlReconcileHistory(PrmDOForm form)
        {
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill, Tag = form };
            Controls.Add(Browser);
            Browser.AddExternalHandler(new ChartDocumentHistoryMedicationAllergyViewDetail(null, Browser));
            Browser.AddExternalHandler(new ChartDocumentHistoryMedicationViewDetail(null, Browser));
            Browser.AddExternalHandler(new ChartDocumentHistoryProblemViewDetail(null, Browser));
            Browser.AddExternalHandler(new ReceivedHistoryImmunizationViewDetail(null, Browser));
            Browser.AddExternalHandler(new PrmHistoryImmunizationViewDetail(null, Browser));
            Browser.AddExternalHandler(new PrmHistoryMedicationAllergyViewDetail(null, Browser));
            Browser.AddExternalHandler(new PrmHistoryProblemViewDetail(null, Browser));
        }

        /// <summary>The browser showing the detail of the selected items.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>The entry selected in the received document's list.</summary>
        public IConnectableListObject LeftListActiveItem { get; set; }

        /// <summary>The entry selected in the chart's list.</summary>
        public IConnectableListObject RightListActiveItem { get; set; }
    }
}
