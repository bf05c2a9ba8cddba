using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A status of an appointment (scheduled, checked in, ...).
    /// </summary>
    public class ListAppointmentStatus : EntityObject
    {
        /// <summary>
        /// The status name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
