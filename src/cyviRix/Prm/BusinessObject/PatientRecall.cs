using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A return visit asked for in a visit ("2 weeks", "PRN"), with the appointment booked for it.
    /// </summary>
    public class PatientRecall : EntityObject
    {
        public Guid PatientRecallUid
        {
            get { return GetColumnValue<Guid>("PatientRecallUid"); }
        }

        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        public Guid? AppointmentUid
        {
            get { return GetColumnValue<Guid?>("AppointmentUid"); }
        }

        public int? ReturnDateNumber
        {
            get { return GetColumnValue<int?>("ReturnDateNumber"); }
        }

        /// <summary>
        /// "days", "weeks", "months" or "years".
        /// </summary>
        public string ReturnDatePeriod
        {
            get { return GetColumnValue<string>("ReturnDatePeriod"); }
        }

        public string PrnText
        {
            get { return GetColumnValue<string>("PrnText"); }
        }

        public string SymptomText
        {
            get { return GetColumnValue<string>("SymptomText"); }
        }

        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
        }

        /// <summary>
        /// The visit comment the recall was written in, if any.
        /// </summary>
        public Guid? VisitCommentUid
        {
            get { return GetColumnValue<Guid?>("VisitCommentUid"); }
        }

        /// <summary>
        /// The appointment booked for the recall; null while it is not scheduled.
        /// </summary>
        public Appointment Appointment
        {
            get { return GetRelatedObject<Appointment>("AppointmentUid"); }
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
        /// The visit-plan diagnoses linked to the recall.
        /// </summary>
        public IEntityObjectList<VisitPlanDiagnosisRecall> VisitPlanDiagnosisRecall
        {
            get { return GetRelatedObjects<VisitPlanDiagnosisRecall>("PatientRecallUid"); }
        }
    }
}
