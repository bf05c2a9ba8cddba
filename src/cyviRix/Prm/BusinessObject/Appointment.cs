using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient's appointment on a calendar, with the visits held in it.
    /// </summary>
    public class Appointment : EntityObject
    {
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        /// <summary>
        /// The account the appointment is billed to.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
            set { SetColumnValue("AccountUid", value); }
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
        /// The calendar.
        /// </summary>
        public Guid CalendarUid
        {
            get { return GetColumnValue<Guid>("CalendarUid"); }
            set { SetColumnValue("CalendarUid", value); }
        }

        /// <summary>
        /// When it starts.
        /// </summary>
        public DateTime StartDateTime
        {
            get { return GetColumnValue<DateTime>("StartDateTime"); }
            set { SetColumnValue("StartDateTime", value); }
        }

        /// <summary>
        /// The copay of the primary insurance; null when the visit has none.
        /// </summary>
        public decimal? PrimaryInsuranceCopay
        {
            get { return GetColumnValue<decimal?>("PrimaryInsuranceCopay"); }
        }

        public Patient Patient
        {
            get { return GetRelatedObject<Patient>("PatientUid"); }
        }

        public IEntityObjectList<Visit> VisitAppointment
        {
            get { return GetRelatedObjects<Visit>("AppointmentUid"); }
        }

        public IEntityObjectList<Superbill> SuperbillAppointment
        {
            get { return GetRelatedObjects<Superbill>("AppointmentUid"); }
        }

        public IEntityObjectList<Deposit> DepositAppointment
        {
            get { return GetRelatedObjects<Deposit>("AppointmentUid"); }
        }

        /// <summary>
        /// The copay taken for the appointment at the level ("Account" or "Visit"); null when none
        /// was taken.
        /// </summary>
        public Deposit GetCopayDeposit(string copayLevel)
        {
            IEntityObjectList<Deposit> deposits = DepositAppointment.Find("IsCopay = {0} AND CopayLevel = {1}", true, copayLevel);
            return deposits.Count == 0 ? null : deposits[0];
        }

        /// <summary>
        /// The account the appointment bills.
        /// </summary>
        public Account Account
        {
            get { return GetRelatedObject<Account>("AccountUid"); }
        }

        /// <summary>
        /// The provider seen.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
            set { SetColumnValue("ProviderUid", value); }
        }

        /// <summary>
        /// The kind of appointment.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
            set { SetColumnValue("AppointmentTypeUid", value); }
        }

        /// <summary>
        /// The kind of appointment.
        /// </summary>
        public ListAppointmentType AppointmentType
        {
            get { return GetRelatedObject<ListAppointmentType>("AppointmentTypeUid"); }
        }

        /// <summary>
        /// Where the appointment stands.
        /// </summary>
        public Guid AppointmentStatusUid
        {
            get { return GetColumnValue<Guid>("AppointmentStatusUid"); }
            set { SetColumnValue("AppointmentStatusUid", value); }
        }

        /// <summary>
        /// Where the appointment stands.
        /// </summary>
        public ListAppointmentStatus AppointmentStatus
        {
            get { return GetRelatedObject<ListAppointmentStatus>("AppointmentStatusUid"); }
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
