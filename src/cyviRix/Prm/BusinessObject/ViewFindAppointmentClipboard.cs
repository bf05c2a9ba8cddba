using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An appointment on a user's clipboard as the clipboard slider lists it.
    /// </summary>
    [EntityTable(PrimaryKey = "AppointmentUid")]
    public class ViewFindAppointmentClipboard : EntityObject
    {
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
        /// The patient's name.
        /// </summary>
        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
        }

        /// <summary>
        /// The calendar's name.
        /// </summary>
        public string Calendar
        {
            get { return GetColumnValue<string>("Calendar"); }
        }

        /// <summary>
        /// The type's name.
        /// </summary>
        public string AppointmentType
        {
            get { return GetColumnValue<string>("AppointmentType"); }
        }
    }
}
