using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.PatientMedication
{
    /// <summary>
    /// The detail of a patient's medication; its browser shows it.
    /// </summary>
    public class ControlMedicationViewDetail : PrmUserControl
    {
        /// <summary>
        /// A detail view working in <paramref name="form"/>'s object context (its browser's Tag,
        /// where the handler reads it).
        /// </summary>
        public ControlMedicationViewDetail(PrmDOForm form)
        {
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill, Tag = form };
            Controls.Add(Browser);
            Browser.AddExternalHandler(new MedicationViewDetail(null, Browser));
        }

        /// <summary>The browser showing the detail.</summary>
        public PrmWebBrowser Browser { get; private set; }
    }
}
