using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A program a patient takes part in.
    /// </summary>
    public class RelPatientProgram : EntityObject
    {
        /// <summary>
        /// The entry's uid.
        /// </summary>
        public Guid RelPatientProgramUid
        {
            get { return GetColumnValue<Guid>("RelPatientProgramUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The program.
        /// </summary>
        public Guid ProgramUid
        {
            get { return GetColumnValue<Guid>("ProgramUid"); }
            set { SetColumnValue("ProgramUid", value); }
        }

        /// <summary>
        /// The program.
        /// </summary>
        public ListProgram Program
        {
            get { return GetRelatedObject<ListProgram>("ProgramUid"); }
        }

        /// <summary>
        /// When the patient joined.
        /// </summary>
        public DateTime? StartDate
        {
            get { return GetColumnValue<DateTime?>("StartDate"); }
            set { SetColumnValue("StartDate", value); }
        }

        /// <summary>
        /// Called once a change of the entry is saved; nothing else hangs on the entry in this fragment.
        /// </summary>
        public void UpdateCompleted()
        {
        }
    }
}
