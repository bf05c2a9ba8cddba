using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI.FNC
{
    /// <summary>
    /// A note page in a form of its own; it is refreshed when an attachment it shows was deleted.
    /// </summary>
    public class FormRPN : PrmFormBrowser
    {
        public FormRPN()
        {
            WebBrowser.AddExternalHandler(new cyviRix.Prm.Client.Web.External.FNC(this, WebBrowser));
        }

        /// <summary>True when the page shows data that has changed since.</summary>
        public bool NeedsRefreshing { get; set; }
    }
}
