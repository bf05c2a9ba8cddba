using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A note written on a <see cref="Message"/>.
    /// </summary>
    public class MessageNote : EntityObject
    {
        /// <summary>
        /// The message the note belongs to.
        /// </summary>
        public Guid MessageUid
        {
            get { return GetColumnValue<Guid>("MessageUid"); }
            set { SetColumnValue("MessageUid", value); }
        }

        /// <summary>
        /// The user who wrote the note.
        /// </summary>
        public Guid CreatedByUid
        {
            get { return GetColumnValue<Guid>("CreatedByUid"); }
            set { SetColumnValue("CreatedByUid", value); }
        }

        /// <summary>
        /// When the note was written.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
            set { SetColumnValue("CreatedDateTime", value); }
        }

        /// <summary>
        /// The note text (RTF, may carry handwriting ink).
        /// </summary>
        public string Note
        {
            get { return GetColumnValue<string>("Note"); }
            set { SetColumnValue("Note", value); }
        }
    }
}
