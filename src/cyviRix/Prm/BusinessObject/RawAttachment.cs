using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The content of an <see cref="Attachment"/>, kept apart because it is large. The table is
    /// keyed by the attachment's uid.
    /// </summary>
    [EntityTable("RawAttachment", PrimaryKey = "AttachmentUid")]
    public class RawAttachment : EntityObject
    {
        /// <summary>
        /// The content bytes (image, PDF, Word document, HTML or XML).
        /// </summary>
        public byte[] AttachmentContent
        {
            get { return GetColumnValue<byte[]>("AttachmentContent"); }
            set { SetColumnValue("AttachmentContent", value); }
        }

        /// <summary>
        /// Ink drawn over an image attachment, or null.
        /// </summary>
        public byte[] InkImage
        {
            get { return GetColumnValue<byte[]>("InkImage"); }
        }
    }
}
