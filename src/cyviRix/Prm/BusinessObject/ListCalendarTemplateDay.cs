using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A day of a calendar template (day n of its cycle), with its hours.
    /// </summary>
    public class ListCalendarTemplateDay : EntityObject
    {
        /// <summary>
        /// The template.
        /// </summary>
        public Guid CalendarTemplateHeadUid
        {
            get { return GetColumnValue<Guid>("CalendarTemplateHeadUid"); }
            set { SetColumnValue("CalendarTemplateHeadUid", value); }
        }

        /// <summary>
        /// The day's number in the cycle, from 1.
        /// </summary>
        public short TemplateDay
        {
            get { return GetColumnValue<short>("TemplateDay"); }
            set { SetColumnValue("TemplateDay", value); }
        }

        /// <summary>
        /// True when the calendar is open on the day.
        /// </summary>
        public bool IsOpen
        {
            get { return GetColumnValue<bool>("IsOpen"); }
            set { SetColumnValue("IsOpen", value); }
        }

        /// <summary>
        /// True when the day is no longer used.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
            set { SetColumnValue("Inactive", value); }
        }

        /// <summary>
        /// The opening time in minutes after midnight; DB null: the template's.
        /// </summary>
        public short StartTime
        {
            get { return GetColumnValue<short>("StartTime"); }
            set { SetColumnValue("StartTime", value); }
        }

        /// <summary>
        /// The closing time in minutes after midnight; DB null: the template's.
        /// </summary>
        public short EndTime
        {
            get { return GetColumnValue<short>("EndTime"); }
            set { SetColumnValue("EndTime", value); }
        }

        /// <summary>
        /// The day's uid.
        /// </summary>
        public Guid CalendarTemplateDayUid
        {
            get { return GetColumnValue<Guid>("CalendarTemplateDayUid"); }
        }

        /// <summary>
        /// The template.
        /// </summary>
        public ListCalendarTemplateHead CalendarTemplateHead
        {
            get { return GetRelatedObject<ListCalendarTemplateHead>("CalendarTemplateHeadUid"); }
        }

        /// <summary>
        /// The allocated and blocked slots of the day.
        /// </summary>
        public IEntityObjectList<ListCalendarTemplateDaySlot> ListCalendarTemplateDaySlotCalendarTemplateDay
        {
            get { return GetRelatedObjects<ListCalendarTemplateDaySlot>("CalendarTemplateDayUid"); }
        }
    }
}
