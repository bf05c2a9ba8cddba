using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A visit note as the desktop notes list shows it.
    /// </summary>
    [EntityTable("ViewVisitNote", PrimaryKey = "VisitUid")]
    public class ViewVisitNote : EntityObject
    {
        /// <summary>
        /// The visit.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The day of the visit.
        /// </summary>
        public DateTime VisitDate
        {
            get { return GetColumnValue<DateTime>("VisitDate"); }
        }

        /// <summary>
        /// True once the note is completed.
        /// </summary>
        public bool IsCompleted
        {
            get { return GetColumnValue<bool>("IsCompleted"); }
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
        /// The patient's birth date.
        /// </summary>
        public DateTime Birthdate
        {
            get { return GetColumnValue<DateTime>("Birthdate"); }
        }

        /// <summary>
        /// The patient's medical record number.
        /// </summary>
        public string MedicalRecordNumber
        {
            get { return GetColumnValue<string>("MedicalRecordNumber"); }
        }

        /// <summary>
        /// The appointment of the visit.
        /// </summary>
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        /// <summary>
        /// The reason for the visit.
        /// </summary>
        public string Reason
        {
            get { return GetColumnValue<string>("Reason"); }
        }

        /// <summary>
        /// The provider who writes the note.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
        }

        /// <summary>
        /// The provider the note is forwarded to for approval.
        /// </summary>
        public Guid CosignProviderUid
        {
            get { return GetColumnValue<Guid>("CosignProviderUid"); }
        }

        /// <summary>
        /// The user who changed the note last.
        /// </summary>
        public Guid LastModifiedByUid
        {
            get { return GetColumnValue<Guid>("LastModifiedByUid"); }
        }

        /// <summary>
        /// When the note was changed last.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get { return GetColumnValue<DateTime>("LastModifiedDate"); }
        }

        /// <summary>
        /// The approvals the note went through.
        /// </summary>
        public IEntityObjectList<VisitCoSign> VisitCoSignVisit
        {
            get { return GetRelatedObjects<VisitCoSign>("VisitUid"); }
        }
    }
}
