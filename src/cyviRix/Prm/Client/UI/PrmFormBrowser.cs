using System;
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

        /// <summary>The main menu whose items the form's tool strip buttons click.</summary>
        public MainMenu MainMenu { get; set; } = new MainMenu();

        private MainMenu mainMenu;

        /// <summary>The value of <paramref name="name"/> in the query string of the page shown; null when it has none.</summary>
        public string QueryString(string name)
        {
            Uri url = WebBrowser.axWebBrowser.Url;
            if (url == null || !url.IsAbsoluteUri)
            {
                return null;
            }
            return System.Web.HttpUtility.ParseQueryString(url.Query)[name];
        }

        /// <summary>Shows the tool strips of the top panel in the order they were added, one row each.</summary>
        public void LoadToolbarConfiguration()
        {
            int top = 0;
            foreach (Control strip in ToolStripContainer.TopToolStripPanel.Controls)
            {
                strip.Location = new System.Drawing.Point(0, top);
                top += strip.Height;
            }
        }

        private string address;

        /// <summary>The address of the form's page.</summary>
        public System.Uri Url
        {
            get { return WebBrowser.axWebBrowser.Url; }
        }

        /// <summary>Refreshes the page while it runs; the page's handler starts it.</summary>
        public Timer RefreshTimer { get; } = new Timer();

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
