using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A kind of appointment.
    /// </summary>
    public class ListAppointmentType : EntityObject
    {
        /// <summary>
        /// The kind's uid.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
        }

        /// <summary>
        /// The kind's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// True when a slot of this type blocks booking.
        /// </summary>
        public bool Blocking
        {
            get { return GetColumnValue<bool>("Blocking"); }
            set { SetColumnValue("Blocking", value); }
        }

        /// <summary>
        /// True when an appointment of this type may be booked into blocked time.
        /// </summary>
        public bool AllowBlockOverride
        {
            get { return GetColumnValue<bool>("AllowBlockOverride"); }
            set { SetColumnValue("AllowBlockOverride", value); }
        }

        /// <summary>
        /// The colour the schedule shows the type in (HTML colour).
        /// </summary>
        public string Color
        {
            get { return GetColumnValue<string>("Color"); }
            set { SetColumnValue("Color", value); }
        }

        /// <summary>
        /// The usual length in minutes.
        /// </summary>
        public int Duration
        {
            get { return GetColumnValue<int>("Duration"); }
            set { SetColumnValue("Duration", value); }
        }
    }
}
