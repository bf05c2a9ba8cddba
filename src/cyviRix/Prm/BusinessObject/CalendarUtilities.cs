using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A calendar's hours and templates by date: the template relation in force on a day is the
    /// one covering it with the highest ZIndex.
    /// </summary>
    public class CalendarUtilities
    {
        private readonly ListCalendar calendar;

        public CalendarUtilities(ListCalendar calendar)
        {
            this.calendar = calendar;
        }

        /// <summary>
        /// The template relation in force on the date; null when none covers it.
        /// </summary>
        public RelCalendarCalendarTemplateHead GetCalendarTemplateRelation(DateTime date)
        {
            RelCalendarCalendarTemplateHead found = null;
            foreach (RelCalendarCalendarTemplateHead relation in calendar.RelCalendarCalendarTemplateHeadCalendar)
            {
                if (relation.Covers(date) && (found == null || relation.ZIndex > found.ZIndex))
                {
                    found = relation;
                }
            }
            return found;
        }

        /// <summary>
        /// The opening time of the day in minutes after midnight.
        /// </summary>
        public short GetStartTime(DateTime date)
        {
            return calendar.StartTime;
        }

        /// <summary>
        /// The closing time of the day in minutes after midnight.
        /// </summary>
        public short GetEndTime(DateTime date)
        {
            return calendar.EndTime;
        }

        /// <summary>
        /// The length of a slot on the day in minutes.
        /// </summary>
        public short GetDisplayInterval(DateTime date)
        {
            return calendar.DisplayInterval;
        }

        /// <summary>
        /// True when the calendar is open on the day.
        /// </summary>
        public bool IsOpen(DateTime date)
        {
            return calendar.EndTime > calendar.StartTime;
        }

        /// <summary>
        /// The provider the calendar books on the day.
        /// </summary>
        public Guid GetProviderUid(DateTime date)
        {
            return calendar.DefaultProviderUid;
        }
    }
}
