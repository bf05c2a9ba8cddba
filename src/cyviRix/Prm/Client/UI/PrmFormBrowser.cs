using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>
    /// A form that shows a web page in its <see cref="WebBrowser"/>; the page's script handlers are
    /// registered with that browser and work in the form's object context.
    /// </summary>
    public class PrmFormBrowser : PrmDOForm
    {
        public PrmFormBrowser()
        {
            WebBrowser = new PrmWebBrowser { Name = "WebBrowser", Dock = DockStyle.Fill };
            Controls.Add(WebBrowser);
            WebBrowser.BringToFront();
        }

        /// <summary>The browser showing the form's page.</summary>
        public PrmWebBrowser WebBrowser { get; private set; }
    }
}
