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
    }
}
