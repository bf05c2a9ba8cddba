using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person's portal access to a patient's record.
    /// </summary>
    public class RelPatientPersonWeb : EntityObject
    {
        /// <summary>
        /// The relationship's uid.
        /// </summary>
        public Guid RelPatientPersonWebUid
        {
            get { return GetColumnValue<Guid>("RelPatientPersonWebUid"); }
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
        /// The person given access.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
            set { SetColumnValue("PersonUid", value); }
        }

        /// <summary>
        /// True while the access is in force.
        /// </summary>
        public bool Active
        {
            get { return GetColumnValue<bool>("Active"); }
            set { SetColumnValue("Active", value); }
        }

        /// <summary>
        /// Why the access ended (see Inactives).
        /// </summary>
        public int Inactive
        {
            get { return GetColumnValue<int>("Inactive"); }
            set { SetColumnValue("Inactive", value); }
        }

        /// <summary>
        /// The user who changed it last.
        /// </summary>
        public Guid LastModifiedByUid
        {
            get { return GetColumnValue<Guid>("LastModifiedByUid"); }
            set { SetColumnValue("LastModifiedByUid", value); }
        }

        /// <summary>
        /// True when the patient's age does not limit the access.
        /// </summary>
        public bool IgnoreAge
        {
            get { return GetColumnValue<bool>("IgnoreAge"); }
            set { SetColumnValue("IgnoreAge", value); }
        }

        /// <summary>
        /// Why a person's access to a patient ended.
        /// </summary>
        public enum Inactives
        {
            /// <summary>The access is in force.</summary>
            None = 0,

            /// <summary>The relationship behind the access was deleted.</summary>
            Deleted = 1
        }
    }
}
