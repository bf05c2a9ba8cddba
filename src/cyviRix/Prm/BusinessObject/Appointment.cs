using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An appointment of a patient.
    /// </summary>
    public class Appointment : EntityObject
    {
        /// <summary>
        /// The appointment's uid.
        /// </summary>
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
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
        /// The account the appointment bills.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
            set { SetColumnValue("AccountUid", value); }
        }

        /// <summary>
        /// The account the appointment bills.
        /// </summary>
        public Account Account
        {
            get { return GetRelatedObject<Account>("AccountUid"); }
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
    }
}
