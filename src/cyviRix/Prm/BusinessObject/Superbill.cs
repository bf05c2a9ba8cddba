using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A superbill (the services of a visit to be billed).
    /// </summary>
    public class Superbill : EntityObject
    {
        /// <summary>
        /// The superbill's uid.
        /// </summary>
        public Guid SuperbillUid
        {
            get { return GetColumnValue<Guid>("SuperbillUid"); }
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
        /// The user who created it.
        /// </summary>
        public Guid CreatedByUid
        {
            get { return GetColumnValue<Guid>("CreatedByUid"); }
            set { SetColumnValue("CreatedByUid", value); }
        }

        /// <summary>
        /// When it was created.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
            set { SetColumnValue("CreatedDateTime", value); }
        }

        /// <summary>
        /// A new superbill of the patient, created now by the user.
        /// </summary>
        public static Superbill NewPatientSuperbill(Guid patientUid, ObjectContext context, Guid userUid)
        {
            Superbill superbill = context.CreateObject<Superbill>();
            superbill.PatientUid = patientUid;
            superbill.CreatedByUid = userUid;
            superbill.CreatedDateTime = DateTime.Now;
            return superbill;
        }
    }
}
