using System;
using System.Collections.Generic;
using cyviRix.Prm.BusinessObject.NonEntityObjects.Recalls;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A visit of a patient, held in an appointment.
    /// </summary>
    public class Visit : EntityObject
    {
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The appointment of the visit; DB null for a visit without one.
        /// </summary>
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
            set { SetColumnValue("AppointmentUid", value); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        public string VisitName
        {
            get { return GetColumnValue<string>("VisitName"); }
        }

        /// <summary>
        /// The day of the visit.
        /// </summary>
        public DateTime VisitDate
        {
            get { return GetColumnValue<DateTime>("VisitDate"); }
        }

        /// <summary>
        /// The kind of clinical note written for the visit.
        /// </summary>
        public Guid ClinicalNoteTypeUid
        {
            get { return GetColumnValue<Guid>("ClinicalNoteTypeUid"); }
        }

        public Guid RenderingProviderUid
        {
            get { return GetColumnValue<Guid>("RenderingProviderUid"); }
        }

        /// <summary>
        /// True when the patient declined the clinical summary at checkout.
        /// </summary>
        public bool PatientDeclinedClinicalSummary
        {
            get { return GetColumnValue<bool>("PatientDeclinedClinicalSummary"); }
            set { SetColumnValue("PatientDeclinedClinicalSummary", value); }
        }

        public Appointment Appointment
        {
            get { return GetRelatedObject<Appointment>("AppointmentUid"); }
        }

        public FinancialCenter FinancialCenter
        {
            get { return GetRelatedObject<FinancialCenter>("FinancialCenterUid"); }
        }

        public Guid FinancialCenterUid
        {
            get { return GetColumnValue<Guid>("FinancialCenterUid"); }
        }

        public IEntityObjectList<VisitComment> VisitCommentVisit
        {
            get { return GetRelatedObjects<VisitComment>("VisitUid"); }
        }

        public IEntityObjectList<RelVisitMedication> RelVisitMedicationVisit
        {
            get { return GetRelatedObjects<RelVisitMedication>("VisitUid"); }
        }

        public IEntityObjectList<VisitEduForm> VisitEduFormVisit
        {
            get { return GetRelatedObjects<VisitEduForm>("VisitUid"); }
        }

        public IEntityObjectList<Superbill> SuperbillVisit
        {
            get { return GetRelatedObjects<Superbill>("VisitUid"); }
        }

        /// <summary>
        /// The return visits asked for in this visit, with the appointment booked for each.
        /// </summary>
        public IEnumerable<RecallForAppointment> GetRecallsForAppointment()
        {
            foreach (PatientRecall recall in GetRelatedObjects<PatientRecall>("VisitUid"))
            {
                Appointment booked = recall.Appointment;
                yield return new RecallForAppointment
                {
                    PatientRecallUid = recall.PatientRecallUid,
                    AppointmentUid = booked == null ? (Guid?)null : booked.AppointmentUid,
                    AppointmentStartDateTime = booked == null ? (DateTime?)null : booked.StartDateTime,
                    ReturnDateNumber = recall.ReturnDateNumber,
                    ReturnDatePeriod = recall.ReturnDatePeriod,
                    ReturnDateDisplayText = recall.ReturnDateNumber.HasValue && !string.IsNullOrEmpty(recall.ReturnDatePeriod)
                        ? recall.ReturnDateNumber + " " + recall.ReturnDatePeriod : null,
                    PrnText = recall.PrnText,
                    SymptomText = recall.SymptomText,
                    Notes = recall.Notes,
                    VisitCommentUid = recall.VisitCommentUid
                };
            }
        }

        /// <summary>
        /// Puts the visit's superbills that are in no AR batch yet into the batch.
        /// </summary>
        public void SyncSuperbills(Guid arBatchUid, bool includeBatched, object superbillFilter)
        {
            foreach (Superbill superbill in SuperbillVisit)
            {
                if (includeBatched || superbill.ARBatchUid == Guid.Empty)
                {
                    superbill.ARBatchUid = arBatchUid;
                }
            }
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

        /// <summary>
        /// The account the visit bills.
        /// </summary>
        public Account Account
        {
            get { return GetRelatedObject<Account>("AccountUid"); }
        }

        /// <summary>
        /// The plan of the visit; null when it has none.
        /// </summary>
        public VisitPlan VisitPlanVisit
        {
            get
            {
                IEntityObjectList<VisitPlan> plans = GetRelatedObjects<VisitPlan>("VisitUid");
                return plans.Count == 0 ? null : plans[0];
            }
        }
    }
}
