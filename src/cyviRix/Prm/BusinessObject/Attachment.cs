using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A document or image attached to a record. The content itself is held in its
    /// <see cref="RawAttachment"/>; a linked attachment has no stored content and a file path.
    /// </summary>
    public class Attachment : EntityObject
    {
        /// <summary>
        /// The attachment's uid.
        /// </summary>
        public Guid AttachmentUid
        {
            get { return GetColumnValue<Guid>("AttachmentUid"); }
        }

        /// <summary>
        /// The group of attachments this one belongs to.
        /// </summary>
        public Guid AttachmentGroupUid
        {
            get { return GetColumnValue<Guid>("AttachmentGroupUid"); }
        }

        /// <summary>
        /// The file name within its group.
        /// </summary>
        public string FileName
        {
            get { return GetColumnValue<string>("FileName"); }
        }

        /// <summary>
        /// Size of the stored content; 0 for a linked attachment whose content is read from
        /// <see cref="FilePath"/>.
        /// </summary>
        public int AttachmentContentSize
        {
            get { return GetColumnValue<int>("AttachmentContentSize"); }
            set { SetColumnValue("AttachmentContentSize", value); }
        }

        /// <summary>
        /// The content type, a file extension with or without the dot (".pdf", "jpg", ...).
        /// </summary>
        public string AttachmentContentType
        {
            get { return GetColumnValue<string>("AttachmentContentType"); }
        }

        /// <summary>
        /// The path of a linked attachment's file.
        /// </summary>
        public string FilePath
        {
            get { return GetColumnValue<string>("FilePath"); }
        }

        /// <summary>
        /// The graphic note (background image) the attachment's ink is drawn on; Guid.Empty when
        /// there is none.
        /// </summary>
        public Guid GraphicNoteUid
        {
            get { return GetColumnValue<Guid>("GraphicNoteUid"); }
        }

        /// <summary>
        /// The graphic note named by <see cref="GraphicNoteUid"/>, or null.
        /// </summary>
        public ListGraphicNote GraphicNote
        {
            get { return GetRelatedObject<ListGraphicNote>("GraphicNoteUid"); }
        }

        /// <summary>
        /// The stored content and ink of this attachment (keyed by the same uid), or null.
        /// </summary>
        public RawAttachment RawAttachment
        {
            get { return Context.GetObjectFromTable<RawAttachment>(AttachmentUid); }
        }

        /// <summary>
        /// The thumbnail image bytes.
        /// </summary>
        public byte[] ThumbnailAttachmentContent
        {
            get { return GetColumnValue<byte[]>("ThumbnailAttachmentContent"); }
        }

        /// <summary>
        /// The thumbnail's type ("jpeg" for an image).
        /// </summary>
        public string ThumbnailAttachmentContentType
        {
            get { return GetColumnValue<string>("ThumbnailAttachmentContentType"); }
        }
    }
}
