using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A slot of a template day kept for one appointment type (blocked time when the type blocks).
    /// </summary>
    public class ListCalendarTemplateDaySlot : EntityObject
    {
        /// <summary>
        /// The template day.
        /// </summary>
        public Guid CalendarTemplateDayUid
        {
            get { return GetColumnValue<Guid>("CalendarTemplateDayUid"); }
            set { SetColumnValue("CalendarTemplateDayUid", value); }
        }

        /// <summary>
        /// The start in minutes after midnight.
        /// </summary>
        public short StartTime
        {
            get { return GetColumnValue<short>("StartTime"); }
            set { SetColumnValue("StartTime", value); }
        }

        /// <summary>
        /// The end in minutes after midnight.
        /// </summary>
        public short EndTime
        {
            get { return GetColumnValue<short>("EndTime"); }
            set { SetColumnValue("EndTime", value); }
        }

        /// <summary>
        /// The appointment type the slot is kept for.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
            set { SetColumnValue("AppointmentTypeUid", value); }
        }

        /// <summary>
        /// The slot's uid.
        /// </summary>
        public Guid CalendarTemplateDaySlotUid
        {
            get { return GetColumnValue<Guid>("CalendarTemplateDaySlotUid"); }
        }

        /// <summary>
        /// The template day.
        /// </summary>
        public ListCalendarTemplateDay CalendarTemplateDay
        {
            get { return GetRelatedObject<ListCalendarTemplateDay>("CalendarTemplateDayUid"); }
        }

        /// <summary>
        /// The appointment type the slot is kept for.
        /// </summary>
        public ListAppointmentType AppointmentType
        {
            get { return GetRelatedObject<ListAppointmentType>("AppointmentTypeUid"); }
        }
    }
}
