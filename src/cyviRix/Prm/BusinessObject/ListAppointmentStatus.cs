using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A status an appointment can have.
    /// </summary>
    public class ListAppointmentStatus : EntityObject
    {
        /// <summary>
        /// The status's uid.
        /// </summary>
        public Guid AppointmentStatusUid
        {
            get { return GetColumnValue<Guid>("AppointmentStatusUid"); }
        }

        /// <summary>
        /// The status's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The colour (ARGB) the status is shown in.
        /// </summary>
        public int Color
        {
            get { return GetColumnValue<int>("Color"); }
            set { SetColumnValue("Color", value); }
        }

        /// <summary>
        /// True for a status that cancels the appointment.
        /// </summary>
        public bool IsCanceledStatus
        {
            get { return GetColumnValue<bool>("IsCanceledStatus"); }
            set { SetColumnValue("IsCanceledStatus", value); }
        }

        /// <summary>
        /// True for a status of a booked, not yet seen appointment.
        /// </summary>
        public bool IsScheduledStatus
        {
            get { return GetColumnValue<bool>("IsScheduledStatus"); }
            set { SetColumnValue("IsScheduledStatus", value); }
        }

        /// <summary>
        /// True when the status is no longer offered.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
            set { SetColumnValue("Inactive", value); }
        }

        /// <summary>
        /// The place of the status in lists.
        /// </summary>
        public int DisplayOrder
        {
            get { return GetColumnValue<int>("DisplayOrder"); }
            set { SetColumnValue("DisplayOrder", value); }
        }
    }
}
