using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.Attachments
{
    /// <summary>
    /// Shows an attachment and, unless read-only, lets the user delete it.
    /// </summary>
    public class ControlAttachmentViewer : PrmDOUserControl
    {
        private readonly Label labelFileName = new Label { Name = "labelFileName", Dock = DockStyle.Top };

        private readonly Button buttonDelete = new Button { Name = "buttonDelete", Text = "Delete", Dock = DockStyle.Bottom };

        private bool isReadOnly;

        /// <summary>What the uid given to <see cref="LoadAttachment"/> names.</summary>
        public enum LoadUidType
        {
            AttachmentUid,
            RelationshipUid,
            Attachment,
        }

        public ControlAttachmentViewer()
        {
            Text = "Attachment";
            Browser = new PrmWebBrowser { Name = "Browser", Dock = DockStyle.Fill };
            Controls.Add(Browser);
            Controls.Add(labelFileName);
            Controls.Add(buttonDelete);
            buttonDelete.Click += (sender, e) => DeleteAttachment();
        }

        /// <summary>Raised when the user deleted the attachment.</summary>
        public event EventHandler AttachmentDeleted;

        /// <summary>The attachment shown, or null.</summary>
        public Attachment Attachment { get; private set; }

        /// <summary>True when the attachment may only be looked at.</summary>
        public bool IsReadOnly
        {
            get { return isReadOnly || (ParentForm as FormAsync)?.IsReadOnly == true; }
            set { isReadOnly = value; }
        }

        /// <summary>Shows the attachment <paramref name="uid"/> names (itself, or its link to a record).</summary>
        public void LoadAttachment(LoadUidType uidType, Guid uid)
        {
            Guid attachmentUid = uid;
            if (uidType == LoadUidType.RelationshipUid)
            {
                RelAttachment relationship = ObjectContext.GetObjectFromTable<RelAttachment>(uid);
                attachmentUid = relationship == null ? Guid.Empty : relationship.AttachmentUid;
            }
            Attachment = attachmentUid == Guid.Empty ? null : ObjectContext.GetObjectFromTable<Attachment>(attachmentUid);
            labelFileName.Text = Attachment == null ? "The attachment was not found." : Attachment.FileName;
            Browser.ObjectContext = ObjectContext;
            Browser.axWebBrowser.Navigate(@"..\Prm.Client\cyviRix.Prm.Client.Web.PageHandlers.AttachmentContent.aspx?AttachmentUid=" + attachmentUid);
        }

        /// <summary>Deletes the attachment shown, unless read-only, and raises <see cref="AttachmentDeleted"/>.</summary>
        public void DeleteAttachment()
        {
            if (IsReadOnly || Attachment == null)
            {
                return;
            }
            Attachment.Delete();
            ObjectContext.SaveChanges();
            Attachment = null;
            labelFileName.Text = string.Empty;
            AttachmentDeleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The browser showing the attachment.</summary>
        public PrmWebBrowser Browser { get; private set; }
    }
}
