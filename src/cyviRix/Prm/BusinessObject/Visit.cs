using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A visit of a patient.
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
        }

        /// <summary>
        /// The appointment the visit came from; Guid.Empty for none.
        /// </summary>
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        /// <summary>
        /// The account billed.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
        }

        /// <summary>
        /// The date of the visit.
        /// </summary>
        public DateTime VisitDate
        {
            get { return GetColumnValue<DateTime>("VisitDate"); }
        }

        /// <summary>
        /// The rendering provider.
        /// </summary>
        public Guid ProviderRenderingUid
        {
            get { return GetColumnValue<Guid>("ProviderRenderingUid"); }
        }

        /// <summary>
        /// True once the note was completed.
        /// </summary>
        public bool IsCompleted
        {
            get { return GetColumnValue<bool>("IsCompleted"); }
        }

        /// <summary>
        /// The appointment the visit came from, or null.
        /// </summary>
        public Appointment Appointment
        {
            get { return GetRelatedObject<Appointment>("AppointmentUid"); }
        }

        /// <summary>
        /// The procedures of the visit.
        /// </summary>
        public IEntityObjectList<VisitProcedure> VisitProcedureVisit
        {
            get { return GetRelatedObjects<VisitProcedure>("VisitUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Patient Patient
        {
            get { return GetRelatedObject<Patient>("PatientUid"); }
        }

        /// <summary>
        /// Takes a service off the visit: it stays, marked deleted, with who deleted it.
        /// </summary>
        public void VisitItemDelete(VisitProcedure visitProcedure, string loginName, Guid userUid)
        {
            visitProcedure.IsDeleted = true;
            visitProcedure.DeletedBy = loginName;
            visitProcedure.DeletedByUid = userUid;
        }
    }
}
