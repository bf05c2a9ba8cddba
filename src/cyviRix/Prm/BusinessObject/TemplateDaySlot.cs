using System;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A calendar template slot as it falls on a date (ListCalendar.InAllocatedBlockedTime).
    /// </summary>
    public class TemplateDaySlot
    {
        public TemplateDaySlot(ListCalendarTemplateDaySlot slot, DateTime date)
        {
            AppointmentTypeUid = slot.AppointmentTypeUid;
            StartTime = slot.StartTime;
            StartDateTime = date.Date.AddMinutes(slot.StartTime);
            ListAppointmentType type = slot.AppointmentType;
            Blocking = type != null && type.Blocking;
            AppointmentType = type != null ? type.Name : string.Empty;
        }

        /// <summary>The appointment type the slot is kept for.</summary>
        public Guid AppointmentTypeUid { get; private set; }

        /// <summary>The start in minutes after midnight.</summary>
        public short StartTime { get; private set; }

        /// <summary>The start on the date.</summary>
        public DateTime StartDateTime { get; private set; }

        /// <summary>True when the slot blocks booking.</summary>
        public bool Blocking { get; private set; }

        /// <summary>The appointment type's name.</summary>
        public string AppointmentType { get; private set; }
    }
}
