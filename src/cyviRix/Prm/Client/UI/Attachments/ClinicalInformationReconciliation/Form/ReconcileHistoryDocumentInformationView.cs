using System.Text;
using System.Web;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Attachments.ClinicalInformationReconciliation.Form
{
    /// <summary>
    /// Shows the information of the received document being reconciled; its browser gets the
    /// HTML through the DocumentInformationViewDetail handler.
    /// </summary>
    public class ReconcileHistoryDocumentInformationView : PrmUserControl
    {
        /// <summary>
        /// The view of <paramref name="document"/>, working in <paramref name="form"/>'s object
        /// context (its browser's Tag, where the handler reads it).
        /// </summary>
        public ReconcileHistoryDocumentInformationView(PrmDOForm form, Attachment document)
        {
            Document = document;
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill, Tag = form };
            Controls.Add(Browser);
            Browser.AddExternalHandler(new DocumentInformationViewDetail(null, Browser));
        }

        /// <summary>The browser showing the document's information.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>The received document.</summary>
        public Attachment Document { get; private set; }

        /// <summary>
        /// A table of the document's name, type and size.
        /// </summary>
        public string GetHtml()
        {
            StringBuilder html = new StringBuilder();
            html.Append("<table border='0' width='100%'>");
            html.Append("<tr><td class='std'><b>Document:</b></td><td class='std'>" + HttpUtility.HtmlEncode(Document.FileName) + "</td></tr>");
            html.Append("<tr><td class='std'><b>Type:</b></td><td class='std'>" + HttpUtility.HtmlEncode(Document.AttachmentContentType) + "</td></tr>");
            html.Append("<tr><td class='std'><b>Size:</b></td><td class='std'>" + Document.AttachmentContentSize + " bytes</td></tr>");
            html.Append("</table>");
            return html.ToString();
        }
    }
}
