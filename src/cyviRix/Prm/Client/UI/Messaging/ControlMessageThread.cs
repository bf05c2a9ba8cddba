using System.Net;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External.Messaging;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// The thread of a message: a page (script handler <see cref="MessageThread"/>) showing the
    /// messages it answers, each with its notes. The browser sits in the message area's panel.
    /// </summary>
    public class ControlMessageThread : PrmUserControl
    {
        private readonly PrmWebBrowser webBrowser;

        public ControlMessageThread()
        {
            webBrowser = new PrmWebBrowser { Name = "webBrowser", Dock = DockStyle.Fill };
            Panel messageAreaControl = new Panel { Name = "messageAreaControl", Dock = DockStyle.Fill };
            Panel messageArea = new Panel { Name = "messageArea", Dock = DockStyle.Fill };
            messageAreaControl.Controls.Add(webBrowser);
            messageArea.Controls.Add(messageAreaControl);
            Controls.Add(messageArea);
        }

        /// <summary>The message whose thread is shown.</summary>
        public BusinessObject.Message MessageObject { get; set; }

        /// <summary>The browser showing the thread page.</summary>
        public PrmWebBrowser WebBrowser
        {
            get { return webBrowser; }
        }

        /// <summary>Creates the page's handler for <paramref name="form"/>.</summary>
        public void AddHandlers(PrmDOForm form)
        {
            webBrowser.AddExternalHandler(new MessageThread(form, webBrowser));
        }

        /// <summary>
        /// The message's header line: when it was written, as a link calling
        /// <paramref name="editFunction"/>("&lt;message uid&gt;"), and its header.
        /// </summary>
        public static string GenerateMessageHeaderHtml(BusinessObject.Message message, string editFunction)
        {
            return "<span class='std'><a href='#' title='Click here to open this message' onclick='" + editFunction + "(\"" + message.MessageUid + "\")'>"
                + WebUtility.HtmlEncode(message.CreatedDateTime.ToString("g")) + "</a> " + WebUtility.HtmlEncode(message.Header) + "</span><br/>";
        }
    }
}
