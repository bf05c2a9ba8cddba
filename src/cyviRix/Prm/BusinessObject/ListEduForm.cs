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

        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The days after a print within which the form is not printed again for the patient;
        /// 0: printed every time.
        /// </summary>
        public int RecurrenceInterval
        {
            get { return GetColumnValue<int>("RecurrenceInterval"); }
        }
    }
}
