using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>
    /// A popup window whose browser shows the HTML it is given, through the PopupBrowser handler.
    /// </summary>
    public class FormPopupBrowser : PrmFormBrowser, IPopupBrowserControl
    {
        private readonly string html;

        /// <summary>
        /// A popup titled <paramref name="title"/> showing <paramref name="html"/>.
        /// </summary>
        public FormPopupBrowser(string title, string html)
        {
            Text = title;
            this.html = html;
            WebBrowser.AddExternalHandler(new PopupBrowser(this, WebBrowser));
        }

        public string GetPopupBrowserHTML()
        {
            return html;
        }
    }
}
