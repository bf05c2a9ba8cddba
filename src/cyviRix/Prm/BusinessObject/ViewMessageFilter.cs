using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A message as the desktop message list shows it: the message with its patient, appointment and urgency.
    /// </summary>
    [EntityTable("ViewMessageFilter", PrimaryKey = "MessageUid")]
    public class ViewMessageFilter : EntityObject
    {
        /// <summary>
        /// The message.
        /// </summary>
        public Guid MessageUid
        {
            get { return GetColumnValue<Guid>("MessageUid"); }
        }

        /// <summary>
        /// When the message was created.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
        }

        /// <summary>
        /// The phone number to call back.
        /// </summary>
        public string PhoneNumber
        {
            get { return GetColumnValue<string>("PhoneNumber"); }
        }

        /// <summary>
        /// The name of the message's urgency.
        /// </summary>
        public string MessageUrgency
        {
            get { return GetColumnValue<string>("MessageUrgency"); }
        }

        /// <summary>
        /// The colour of the urgency.
        /// </summary>
        public string HTMLColor
        {
            get { return GetColumnValue<string>("HTMLColor"); }
        }

        /// <summary>
        /// True once the message is completed.
        /// </summary>
        public bool IsCompleted
        {
            get { return GetColumnValue<bool>("IsCompleted"); }
        }

        /// <summary>
        /// The status of the patient's appointment the message is about.
        /// </summary>
        public Guid AppointmentStatusUid
        {
            get { return GetColumnValue<Guid>("AppointmentStatusUid"); }
        }

        /// <summary>
        /// The appointment status.
        /// </summary>
        public ListAppointmentStatus AppointmentStatus
        {
            get { return GetRelatedObject<ListAppointmentStatus>("AppointmentStatusUid"); }
        }

        /// <summary>
        /// When that appointment starts.
        /// </summary>
        public DateTime AppointmentStartDateTime
        {
            get { return GetColumnValue<DateTime>("AppointmentStartDateTime"); }
        }

        /// <summary>
        /// The day the message is due.
        /// </summary>
        public NeoDate DateToBeCompleted
        {
            get { return GetColumnValue<NeoDate>("DateToBeCompleted"); }
        }

        /// <summary>
        /// The message's sub type.
        /// </summary>
        public Guid MessageSubTypeUid
        {
            get { return GetColumnValue<Guid>("MessageSubTypeUid"); }
        }

        /// <summary>
        /// True when the message is for a health maintenance rule of an inactive patient.
        /// </summary>
        public bool InactivePatientHMRule
        {
            get { return GetColumnValue<bool>("InactivePatientHMRule"); }
        }

        /// <summary>
        /// The patient the message is about.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The patient's name.
        /// </summary>
        public string Patient
        {
            get { return GetColumnValue<string>("Patient"); }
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
        /// The result the message reports (Normal, Abnormal, Critical, Alert, ...).
        /// </summary>
        public string Result
        {
            get { return GetColumnValue<string>("Result"); }
        }

        /// <summary>
        /// When the result was approved.
        /// </summary>
        public DateTime ApproveDate
        {
            get { return GetColumnValue<DateTime>("ApproveDate"); }
        }

        /// <summary>
        /// The first part of the message text.
        /// </summary>
        public string Header
        {
            get { return GetColumnValue<string>("Header"); }
        }

        /// <summary>
        /// The type of the message.
        /// </summary>
        public Guid MessageTypeUid
        {
            get { return GetColumnValue<Guid>("MessageTypeUid"); }
        }

        /// <summary>
        /// The message type.
        /// </summary>
        public ListMessageType MessageTypeBO
        {
            get { return GetRelatedObject<ListMessageType>("MessageTypeUid"); }
        }

        /// <summary>
        /// The user who read the message last (Guid.Empty: unread).
        /// </summary>
        public Guid LastReadByUid
        {
            get { return GetColumnValue<Guid>("LastReadByUid"); }
        }

        /// <summary>
        /// The user the message is assigned to.
        /// </summary>
        public Guid RecipientUid
        {
            get { return GetColumnValue<Guid>("RecipientUid"); }
        }

        /// <summary>
        /// The message itself.
        /// </summary>
        public Message Message
        {
            get { return GetRelatedObject<Message>("MessageUid"); }
        }
    }
}
