using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient education form; its document is an <see cref="Attachment"/>. The table is keyed
    /// by EduFormUid.
    /// </summary>
    public class ListEduForm : EntityObject
    {
        /// <summary>
        /// The attachment that holds the form's document.
        /// </summary>
        public Guid AttachmentUid
        {
            get { return GetColumnValue<Guid>("AttachmentUid"); }
        }

        /// <summary>
        /// The attachment named by <see cref="AttachmentUid"/>, or null.
        /// </summary>
        public Attachment Attachment
        {
            get { return GetRelatedObject<Attachment>("AttachmentUid"); }
        }
    }
}
