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

        /// <summary>The address of the form's page.</summary>
        public string Url { get; private set; }

        /// <summary>Loads the page at the address.</summary>
        public void Navigate(string url)
        {
            Url = url;
            WebBrowser.axWebBrowser.Navigate(url);
        }

        /// <summary>Loads the page again.</summary>
        public void RefreshWebPage()
        {
            if (Url != null)
            {
                WebBrowser.axWebBrowser.Navigate(Url);
            }
        }

        /// <summary>A value of the page address's query; null when it has none of that name.</summary>
        public string QueryString(string name)
        {
            int query = Url == null ? -1 : Url.IndexOf('?');
            return query < 0 ? null : System.Web.HttpUtility.ParseQueryString(Url.Substring(query + 1))[name];
        }
    }
}
