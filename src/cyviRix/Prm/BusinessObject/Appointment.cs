using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An appointment booked on a calendar.
    /// </summary>
    public class Appointment : EntityObject
    {
        /// <summary>
        /// The calendar.
        /// </summary>
        public Guid CalendarUid
        {
            get { return GetColumnValue<Guid>("CalendarUid"); }
            set { SetColumnValue("CalendarUid", value); }
        }

        /// <summary>
        /// The patient; Guid.Empty for a slot held without one.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The start.
        /// </summary>
        public DateTime StartDateTime
        {
            get { return GetColumnValue<DateTime>("StartDateTime"); }
            set { SetColumnValue("StartDateTime", value); }
        }

        /// <summary>
        /// The end.
        /// </summary>
        public DateTime EndDateTime
        {
            get { return GetColumnValue<DateTime>("EndDateTime"); }
            set { SetColumnValue("EndDateTime", value); }
        }

        /// <summary>
        /// The length in minutes.
        /// </summary>
        public int Duration
        {
            get { return GetColumnValue<int>("Duration"); }
            set { SetColumnValue("Duration", value); }
        }

        /// <summary>
        /// The rendering provider.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
            set { SetColumnValue("ProviderUid", value); }
        }

        /// <summary>
        /// The billing provider.
        /// </summary>
        public Guid BillingProviderUid
        {
            get { return GetColumnValue<Guid>("BillingProviderUid"); }
            set { SetColumnValue("BillingProviderUid", value); }
        }

        /// <summary>
        /// The service site.
        /// </summary>
        public Guid ServiceSiteUid
        {
            get { return GetColumnValue<Guid>("ServiceSiteUid"); }
            set { SetColumnValue("ServiceSiteUid", value); }
        }

        /// <summary>
        /// The status.
        /// </summary>
        public Guid AppointmentStatusUid
        {
            get { return GetColumnValue<Guid>("AppointmentStatusUid"); }
            set { SetColumnValue("AppointmentStatusUid", value); }
        }

        /// <summary>
        /// The appointment type.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
            set { SetColumnValue("AppointmentTypeUid", value); }
        }

        /// <summary>
        /// The reason for the appointment.
        /// </summary>
        public string Reason
        {
            get { return GetColumnValue<string>("Reason"); }
            set { SetColumnValue("Reason", value); }
        }

        /// <summary>
        /// The user whose appointment clipboard holds the appointment; Guid.Empty: none.
        /// </summary>
        public Guid ClipboardUserUid
        {
            get { return GetColumnValue<Guid>("ClipboardUserUid"); }
            set { SetColumnValue("ClipboardUserUid", value); }
        }

        /// <summary>
        /// The appointment's uid.
        /// </summary>
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        /// <summary>
        /// The status.
        /// </summary>
        public ListAppointmentStatus AppointmentStatus
        {
            get { return GetRelatedObject<ListAppointmentStatus>("AppointmentStatusUid"); }
        }

        /// <summary>
        /// The appointment type.
        /// </summary>
        public ListAppointmentType AppointmentType
        {
            get { return GetRelatedObject<ListAppointmentType>("AppointmentTypeUid"); }
        }

        /// <summary>
        /// The calendar.
        /// </summary>
        public ListCalendar Calendar
        {
            get { return GetRelatedObject<ListCalendar>("CalendarUid"); }
        }

        /// <summary>
        /// True when the appointment starts after now.
        /// </summary>
        public bool ScheduledInFuture
        {
            get { return StartDateTime > DateTime.Now; }
        }

        /// <summary>
        /// True when the appointment lies within its calendar's open hours of its day.
        /// </summary>
        public bool ScheduledInOfficeHours
        {
            get
            {
                CalendarUtilities hours = Calendar.CalendarUtilities;
                DateTime day = StartDateTime.Date;
                return hours.IsOpen(day)
                    && StartDateTime >= day.AddMinutes(hours.GetStartTime(day))
                    && EndDateTime <= day.AddMinutes(hours.GetEndTime(day));
            }
        }
    }
}
