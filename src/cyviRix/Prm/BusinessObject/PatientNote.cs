using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A note on a patient.
    /// </summary>
    public class PatientNote : EntityObject
    {
        /// <summary>
        /// The note's uid.
        /// </summary>
        public Guid PatientNoteUid
        {
            get { return GetColumnValue<Guid>("PatientNoteUid"); }
        }

        /// <summary>
        /// The patient the note is about.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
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
