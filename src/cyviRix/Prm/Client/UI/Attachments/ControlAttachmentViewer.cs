using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Attachments
{
    /// <summary>Shows an attachment in the embedded browser (through the AttachmentContent page), in the control's context.</summary>
    public class ControlAttachmentViewer : PrmDOUserControl
    {
        /// <summary>What the uid given to <see cref="LoadAttachment"/> names.</summary>
        public enum LoadUidType
        {
            Attachment
        }

        public ControlAttachmentViewer()
        {
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill };
            Controls.Add(Browser);
        }

        /// <summary>The browser showing the attachment.</summary>
        public PrmWebBrowser Browser { get; private set; }

        /// <summary>True when the attachment is only shown.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>Shows the attachment named by <paramref name="uid"/>.</summary>
        public void LoadAttachment(LoadUidType uidType, Guid uid)
        {
            Browser.ObjectContext = ObjectContext;
            Browser.axWebBrowser.Navigate(@"..\Prm.Client\cyviRix.Prm.Client.Web.PageHandlers.AttachmentContent.aspx?AttachmentUid=" + uid);
        }
    }
}
