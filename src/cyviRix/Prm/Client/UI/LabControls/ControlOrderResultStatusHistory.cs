using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.LabControls
{
    /// <summary>
    /// A lab order's result status history and results; its browser shows them.
    /// </summary>
    public class ControlOrderResultStatusHistory : PrmUserControl
    {
        /// <summary>
        /// A history view working in <paramref name="form"/>'s object context (its browser's Tag,
        /// where the handler reads it).
        /// </summary>
        public ControlOrderResultStatusHistory(PrmDOForm form)
        {
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill, Tag = form };
            Controls.Add(Browser);
            Browser.AddExternalHandler(new OrderResultStatusHistory(null, Browser));
        }

        /// <summary>The browser showing the history.</summary>
        public PrmWebBrowser Browser { get; private set; }
    }
}
