using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Shows HTML the client made itself (the engine of a full browser cannot run here).</summary>
    public class PrmWebBrowserNet : PrmHtmlView
    {
        public void DisplayHtml(string html)
        {
            LoadHtml(html, true);
        }
    }
}
