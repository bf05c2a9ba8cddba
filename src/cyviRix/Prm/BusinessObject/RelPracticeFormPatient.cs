using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A practice form kept for a patient.
    /// </summary>
    public class RelPracticeFormPatient : EntityObject
    {
        /// <summary>
        /// The entry's uid.
        /// </summary>
        public Guid RelPracticeFormPatientUid
        {
            get { return GetColumnValue<Guid>("RelPracticeFormPatientUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
            set { SetColumnValue("PersonUid", value); }
        }

        /// <summary>
        /// The form's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The attachments of the uploaded form.
        /// </summary>
        public Guid UploadedAttachmentGroupUid
        {
            get { return GetColumnValue<Guid>("UploadedAttachmentGroupUid"); }
            set { SetColumnValue("UploadedAttachmentGroupUid", value); }
        }

        /// <summary>
        /// Called once a change of the entry is saved; nothing else hangs on the entry in this fragment.
        /// </summary>
        public void UpdateCompleted()
        {
        }
    }
}
