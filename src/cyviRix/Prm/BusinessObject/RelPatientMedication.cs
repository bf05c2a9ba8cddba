using System;
using cyviRix.Prm.BusinessObject.NonEntityObjects;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A medication of a patient's medication list.
    /// </summary>
    public class RelPatientMedication : EntityObject
    {
        /// <summary>
        /// The patient medication's uid.
        /// </summary>
        public Guid RelPatientMedicationUid
        {
            get { return GetColumnValue<Guid>("RelPatientMedicationUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Patient Patient
        {
            get { return GetRelatedObject<Patient>("PatientUid"); }
        }

        /// <summary>
        /// The prescription.
        /// </summary>
        public Guid MedicationSIGUid
        {
            get { return GetColumnValue<Guid>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The prescription.
        /// </summary>
        public MedicationSIG MedicationSIG
        {
            get { return GetRelatedObject<MedicationSIG>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The visit it was prescribed on; Guid.Empty for none.
        /// </summary>
        public Guid RelVisitMedicationUid
        {
            get { return GetColumnValue<Guid>("RelVisitMedicationUid"); }
        }

        /// <summary>
        /// The visit it was prescribed on.
        /// </summary>
        public RelVisitMedication RelVisitMedication
        {
            get { return GetRelatedObject<RelVisitMedication>("RelVisitMedicationUid"); }
        }

        /// <summary>
        /// When it became active.
        /// </summary>
        public DateTime ActiveDate
        {
            get { return GetColumnValue<DateTime>("ActiveDate"); }
        }

        /// <summary>
        /// When it became inactive; null while active.
        /// </summary>
        public DateTime? InactiveDate
        {
            get { return GetColumnValue<DateTime?>("InactiveDate"); }
        }

        /// <summary>
        /// True when it was deleted from the list.
        /// </summary>
        public bool IsDeleted
        {
            get { return GetColumnValue<bool>("IsDeleted"); }
        }

        /// <summary>
        /// True for a maintenance medication.
        /// </summary>
        public bool IsMaintenance
        {
            get { return GetColumnValue<bool>("IsMaintenance"); }
        }

        /// <summary>
        /// Why it was discontinued.
        /// </summary>
        public string DiscontinueComment
        {
            get { return GetColumnValue<string>("DiscontinueComment"); }
        }

        /// <summary>
        /// Notes.
        /// </summary>
        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
        }

        /// <summary>
        /// The eRx data of the medication, as XML.
        /// </summary>
        public string DataXMLString
        {
            get { return GetColumnValue<string>("DataXMLString"); }
        }

        /// <summary>
        /// The eRx data of the medication (status, transmission and response).
        /// </summary>
        public RelPatientMedicationData DataXML
        {
            get { return new RelPatientMedicationData(DataXMLString); }
        }

        /// <summary>
        /// True when it was deleted from the list.
        /// </summary>
        public bool IsDeletedDrug()
        {
            return IsDeleted;
        }

        /// <summary>
        /// True when it is active on <paramref name="date"/>: active since then or before and
        /// not yet inactive.
        /// </summary>
        public bool IsActiveDrug(DateTime date)
        {
            return ActiveDate <= date && (!InactiveDate.HasValue || InactiveDate.Value > date);
        }

        /// <summary>
        /// True for a maintenance medication.
        /// </summary>
        public bool IsMaintenanceDrug()
        {
            return IsMaintenance;
        }

        /// <summary>
        /// Why it was discontinued; "" when it was not.
        /// </summary>
        public string DCReasonComment()
        {
            return DiscontinueComment ?? string.Empty;
        }
    }
}
