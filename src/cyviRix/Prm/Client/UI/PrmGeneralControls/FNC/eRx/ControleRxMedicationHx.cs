using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject.WebSvcParse;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.FNC.eRx
{
    /// <summary>
    /// The patient's Surescripts medication history; its browser shows the selected entry.
    /// </summary>
    public class ControleRxMedicationHx : PrmUserControl
    {
        /// <summary>
        /// A history view working in <paramref name="form"/>'s object context (its browser's Tag,
        /// where the handler reads it).
        /// </summary>
        public ControleRxMedicationHx(PrmDOForm form)
        {
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill, Tag = form };
            Controls.Add(Browser);
            Browser.AddExternalHandler(new MedicationeRxHxViewDetail(null, Browser));
        }

        /// <summary>The browser showing the selected entry.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>The entry selected in the history.</summary>
        public eRxMedicationHxItem HxSurescriptsActiveItem { get; set; }

        /// <summary>The date of the visit the history is looked at for.</summary>
        public DateTime VisitDate { get; set; }
    }
}
