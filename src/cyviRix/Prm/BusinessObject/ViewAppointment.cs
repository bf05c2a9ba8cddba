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
    }
}
