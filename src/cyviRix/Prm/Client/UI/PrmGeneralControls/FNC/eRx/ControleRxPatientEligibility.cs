using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.eRx
{
    /// <summary>
    /// The patient's pharmacy benefit eligibility; its browser shows the coverage.
    /// </summary>
    public class ControleRxPatientEligibility : PrmUserControl
    {
        /// <summary>
        /// An eligibility view working in <paramref name="form"/>'s object context (its browser's
        /// Tag, where the handler reads it).
        /// </summary>
        public ControleRxPatientEligibility(PrmDOForm form)
        {
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill, Tag = form };
            Controls.Add(Browser);
            Browser.AddExternalHandler(new RxBenefits(null, Browser));
        }

        /// <summary>The browser showing the coverage.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>The eligibility shown.</summary>
        public PatienteRxEligibility PatienteRxEligibility { get; set; }
    }
}
