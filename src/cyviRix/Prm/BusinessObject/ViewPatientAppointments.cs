using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient's appointment as the patient appointments page lists it.
    /// </summary>
    [EntityTable(PrimaryKey = "AppointmentUid")]
    public class ViewPatientAppointments : EntityObject
    {
        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The appointment.
        /// </summary>
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
        }

        /// <summary>
        /// The start.
        /// </summary>
        public DateTime StartDateTime
        {
            get { return GetColumnValue<DateTime>("StartDateTime"); }
        }

        /// <summary>
        /// The length in minutes.
        /// </summary>
        public int Duration
        {
            get { return GetColumnValue<int>("Duration"); }
        }

        /// <summary>
        /// The calendar's name.
        /// </summary>
        public string Calendar
        {
            get { return GetColumnValue<string>("Calendar"); }
        }

        /// <summary>
        /// The provider.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
        }

        /// <summary>
        /// The provider's name.
        /// </summary>
        public string Provider
        {
            get { return GetColumnValue<string>("Provider"); }
        }

        /// <summary>
        /// The visit made for the appointment.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The status.
        /// </summary>
        public Guid AppointmentStatusUid
        {
            get { return GetColumnValue<Guid>("AppointmentStatusUid"); }
        }

        /// <summary>
        /// The status's name.
        /// </summary>
        public string AppointmentStatus
        {
            get { return GetColumnValue<string>("AppointmentStatus"); }
        }

        /// <summary>
        /// The status's colour (ARGB).
        /// </summary>
        public int AppointmentStatusColor
        {
            get { return GetColumnValue<int>("AppointmentStatusColor"); }
        }

        /// <summary>
        /// True when the status cancels the appointment.
        /// </summary>
        public bool IsCanceledStatus
        {
            get { return GetColumnValue<bool>("IsCanceledStatus"); }
        }

        /// <summary>
        /// The appointment type.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
        }

        /// <summary>
        /// The type's name.
        /// </summary>
        public string AppointmentType
        {
            get { return GetColumnValue<string>("AppointmentType"); }
        }

        /// <summary>
        /// The reason for the appointment.
        /// </summary>
        public string Reason
        {
            get { return GetColumnValue<string>("Reason"); }
        }

        /// <summary>
        /// The status's colour, or null when the status has none.
        /// </summary>
        public int? AppointmentStatusColorNull
        {
            get { return IsDBNullValue("AppointmentStatusColor") ? (int?)null : AppointmentStatusColor; }
        }
    }
}
