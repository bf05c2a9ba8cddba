using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A background image that handwritten notes are drawn on. The table is keyed by
    /// GraphicNoteUid.
    /// </summary>
    public class ListGraphicNote : EntityObject
    {
        /// <summary>
        /// The image bytes.
        /// </summary>
        public byte[] AttachmentContent
        {
            get { return GetColumnValue<byte[]>("AttachmentContent"); }
        }
    }
}
