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

        /// <summary>The form's menu; its strip sits at the top of the form.</summary>
        public MainMenu MainMenu
        {
            get
            {
                if (mainMenu == null)
                {
                    mainMenu = new MainMenu();
                    mainMenu.mainMenu.Dock = DockStyle.Top;
                    Controls.Add(mainMenu.mainMenu);
                    MainMenuStrip = mainMenu.mainMenu;
                }
                return mainMenu;
            }
        }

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
    }
}
