using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A visit as the desktop visits list shows it.
    /// </summary>
    [EntityTable("ViewVisitFilter", PrimaryKey = "VisitUid")]
    public class ViewVisitFilter : EntityObject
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
        /// The provider of the visit.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
        }

        /// <summary>
        /// The patient's name.
        /// </summary>
        public string Patient
        {
            get { return GetColumnValue<string>("Patient"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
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
        /// The reason for the visit.
        /// </summary>
        public string Reason
        {
            get { return GetColumnValue<string>("Reason"); }
        }

        /// <summary>
        /// Where the note's transcription stands.
        /// </summary>
        public string TranscriptionStatus
        {
            get { return GetColumnValue<string>("TranscriptionStatus"); }
        }

        /// <summary>
        /// The colour of the transcription status.
        /// </summary>
        public string HTMLColor
        {
            get { return GetColumnValue<string>("HTMLColor"); }
        }

        /// <summary>
        /// The user who changed the note last.
        /// </summary>
        public Guid LastModifiedByUid
        {
            get { return GetColumnValue<Guid>("LastModifiedByUid"); }
        }

        /// <summary>
        /// That user's name.
        /// </summary>
        public string LastModifiedBy
        {
            get { return GetColumnValue<string>("LastModifiedBy"); }
        }

        /// <summary>
        /// When the note was changed last.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get { return GetColumnValue<DateTime>("LastModifiedDate"); }
        }

        /// <summary>
        /// The provider the note is forwarded to for approval.
        /// </summary>
        public Guid CosignProviderUid
        {
            get { return GetColumnValue<Guid>("CosignProviderUid"); }
        }

        /// <summary>
        /// The provider who completed and forwarded the note.
        /// </summary>
        public string CompletedProvider
        {
            get { return GetColumnValue<string>("CompletedProvider"); }
        }

        /// <summary>
        /// When the note was forwarded.
        /// </summary>
        public DateTime ForwardDate
        {
            get { return GetColumnValue<DateTime>("ForwardDate"); }
        }

        /// <summary>
        /// True once the note is approved.
        /// </summary>
        public bool IsApproved
        {
            get { return GetColumnValue<bool>("IsApproved"); }
        }

        /// <summary>
        /// The name of the provider asked to approve.
        /// </summary>
        public string CosignProvider
        {
            get { return GetColumnValue<string>("CosignProvider"); }
        }

        /// <summary>
        /// When the approval was changed last.
        /// </summary>
        public DateTime CosignLastModifiedDate
        {
            get { return GetColumnValue<DateTime>("CosignLastModifiedDate"); }
        }
    }
}
