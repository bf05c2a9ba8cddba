using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An appointment as the schedule and the desktop calendar show it.
    /// </summary>
    [EntityTable(PrimaryKey = "AppointmentUid")]
    public class ViewAppointment : EntityObject
    {
        /// <summary>
        /// The appointment.
        /// </summary>
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        /// <summary>
        /// The calendar.
        /// </summary>
        public Guid CalendarUid
        {
            get { return GetColumnValue<Guid>("CalendarUid"); }
        }

        /// <summary>
        /// The start.
        /// </summary>
        public DateTime StartDateTime
        {
            get { return GetColumnValue<DateTime>("StartDateTime"); }
        }

        /// <summary>
        /// The end.
        /// </summary>
        public DateTime EndDateTime
        {
            get { return GetColumnValue<DateTime>("EndDateTime"); }
        }

        /// <summary>
        /// The patient; Guid.Empty for a slot without one.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The patient's name.
        /// </summary>
        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
        }

        /// <summary>
        /// The patient's phone.
        /// </summary>
        public string PhoneNumber
        {
            get { return GetColumnValue<string>("PhoneNumber"); }
        }

        /// <summary>
        /// The appointment type.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
        }

        /// <summary>
        /// The reason.
        /// </summary>
        public string Reason
        {
            get { return GetColumnValue<string>("Reason"); }
        }

        /// <summary>
        /// The status.
        /// </summary>
        public Guid AppointmentStatusUid
        {
            get { return GetColumnValue<Guid>("AppointmentStatusUid"); }
        }

        /// <summary>
        /// The patient's account.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
        }

        /// <summary>
        /// The kind of entry.
        /// </summary>
        public int ScheduleType
        {
            get { return GetColumnValue<int>("ScheduleType"); }
        }

        /// <summary>
        /// True when the appointment can be checked out.
        /// </summary>
        public bool AllowCheckout
        {
            get { return GetColumnValue<bool>("AllowCheckout"); }
        }

        /// <summary>
        /// Where the reminder call stands; DB null: no call.
        /// </summary>
        public Guid CallConfirmStatusUid
        {
            get { return GetColumnValue<Guid>("CallConfirmStatusUid"); }
        }

        /// <summary>
        /// True when the patient's account has a balance.
        /// </summary>
        public bool HasArpBalance
        {
            get { return GetColumnValue<bool>("HasArpBalance"); }
        }

        /// <summary>
        /// The account's collection status.
        /// </summary>
        public Guid CollectionStatusUid
        {
            get { return GetColumnValue<Guid>("CollectionStatusUid"); }
        }

        /// <summary>
        /// The collection status's name.
        /// </summary>
        public string CollectionStatusName
        {
            get { return GetColumnValue<string>("CollectionStatusName"); }
        }

        /// <summary>
        /// True when the collection status alerts.
        /// </summary>
        public bool CollectionAlerted
        {
            get { return GetColumnValue<bool>("CollectionAlerted"); }
        }

        /// <summary>
        /// The insurance eligibility status.
        /// </summary>
        public int EligibilityStatus
        {
            get { return GetColumnValue<int>("EligibilityStatus"); }
        }

        /// <summary>
        /// The other payer's type code.
        /// </summary>
        public string OtherPayerTypeCode
        {
            get { return GetColumnValue<string>("OtherPayerTypeCode"); }
        }

        /// <summary>
        /// The patient's plan member id.
        /// </summary>
        public string PlanMemberID
        {
            get { return GetColumnValue<string>("PlanMemberID"); }
        }

        /// <summary>
        /// The subscriber id the eligibility check gave.
        /// </summary>
        public string eligibilitySubscriberID
        {
            get { return GetColumnValue<string>("eligibilitySubscriberID"); }
        }

        /// <summary>
        /// The eligibility status, or null when none was checked.
        /// </summary>
        public int? EligibilityStatusNull
        {
            get { return IsDBNullValue("EligibilityStatus") ? (int?)null : EligibilityStatus; }
        }

        /// <summary>
        /// The status.
        /// </summary>
        public ListAppointmentStatus AppointmentStatus
        {
            get { return GetRelatedObject<ListAppointmentStatus>("AppointmentStatusUid"); }
        }

        /// <summary>
        /// Where the reminder call stands.
        /// </summary>
        public ListCallConfirmStatus CallConfirmStatus
        {
            get { return GetRelatedObject<ListCallConfirmStatus>("CallConfirmStatusUid"); }
        }
    }
}
