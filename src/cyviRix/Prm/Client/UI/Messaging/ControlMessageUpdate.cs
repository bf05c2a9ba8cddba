using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// The assignments of a message: a page (script handler
    /// <see cref="Web.External.Messaging.MessageRecipientHistory"/>) listing who it was sent to, when and by whom.
    /// </summary>
    public class ControlMessageUpdate : PrmUserControl
    {
        private readonly PrmWebBrowser webBrowser;

        public ControlMessageUpdate()
        {
            webBrowser = new PrmWebBrowser { Name = "webBrowser", Dock = DockStyle.Fill };
            Controls.Add(webBrowser);
        }

        /// <summary>The message shown.</summary>
        public BusinessObject.Message Message { get; set; }

        /// <summary>The browser showing the recipient history page.</summary>
        public PrmWebBrowser WebBrowser
        {
            get { return webBrowser; }
        }

        /// <summary>Creates the page's handler for <paramref name="form"/>.</summary>
        public void AddHandlers(PrmDOForm form)
        {
            webBrowser.AddExternalHandler(new Web.External.Messaging.MessageRecipientHistory(form, webBrowser));
        }
    }
}
