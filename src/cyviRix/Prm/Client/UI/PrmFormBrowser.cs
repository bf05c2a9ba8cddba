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

        private string address;

        /// <summary>The address of the form's page.</summary>
        public System.Uri Url
        {
            get { return WebBrowser.axWebBrowser.Url; }
        }

        /// <summary>Refreshes the page while it runs; the page's handler starts it.</summary>
        public Timer RefreshTimer { get; } = new Timer();

        /// <summary>The main menu whose items the form's tool strip buttons click.</summary>
        public MainMenu MainMenu { get; set; } = new MainMenu();

        /// <summary>Loads the page at the address (a file or a URL the browser serves).</summary>
        public void Navigate(string url)
        {
            address = url;
            WebBrowser.axWebBrowser.Navigate(url);
        }

        /// <summary>Loads the page again.</summary>
        public void RefreshWebPage()
        {
            if (address != null)
            {
                WebBrowser.axWebBrowser.Navigate(address);
            }
        }

        /// <summary>A value of the page address's query; null when it has none of that name.</summary>
        public string QueryString(string name)
        {
            return Url == null ? null : System.Web.HttpUtility.ParseQueryString(Url.Query)[name];
        }

        /// <summary>Shows the screen's name and what it shows in the title.</summary>
        public void SetCaption(string screen, string detail)
        {
            Text = screen + " - " + detail;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RefreshTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
