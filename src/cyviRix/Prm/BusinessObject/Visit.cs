using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient's visit.
    /// </summary>
    public class Visit : EntityObject
    {
        /// <summary>
        /// The visit's uid.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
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
        /// The account the visit bills.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
            set { SetColumnValue("AccountUid", value); }
        }

        /// <summary>
        /// The account the visit bills.
        /// </summary>
        public Account Account
        {
            get { return GetRelatedObject<Account>("AccountUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Patient Patient
        {
            get { return GetRelatedObject<Patient>("PatientUid"); }
        }

        /// <summary>
        /// The procedures done at the visit.
        /// </summary>
        public IEntityObjectList<VisitProcedure> VisitProcedureVisit
        {
            get { return GetRelatedObjects<VisitProcedure>("VisitUid"); }
        }
    }
}
