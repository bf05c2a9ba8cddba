using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A calendar's hours and templates by date: the template relation in force on a day is the
    /// one covering it with the highest ZIndex. A day under a template has the hours of its
    /// template day (or the template's); other days have the calendar's own hours, Monday to Friday.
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
        /// The template in force on the date; null when none is, or the day is hidden.
        /// </summary>
        public ListCalendarTemplateHead GetCalendarTemplate(DateTime date)
        {
            RelCalendarCalendarTemplateHead relation = GetCalendarTemplateRelation(date);
            return relation == null ? null : relation.CalendarTemplateHead;
        }

        /// <summary>
        /// The opening time of the day in minutes after midnight.
        /// </summary>
        public short GetStartTime(DateTime date)
        {
            ListCalendarTemplateDay day = GetTemplateDay(date);
            return day == null ? calendar.StartTime : day.IsDBNullValue("StartTime") ? day.CalendarTemplateHead.StartTime : day.StartTime;
        }

        /// <summary>
        /// The closing time of the day in minutes after midnight.
        /// </summary>
        public short GetEndTime(DateTime date)
        {
            ListCalendarTemplateDay day = GetTemplateDay(date);
            return day == null ? calendar.EndTime : day.IsDBNullValue("EndTime") ? day.CalendarTemplateHead.EndTime : day.EndTime;
        }

        /// <summary>
        /// The length of a slot on the day in minutes.
        /// </summary>
        public short GetDisplayInterval(DateTime date)
        {
            ListCalendarTemplateHead head = GetCalendarTemplate(date);
            return head != null && head.DisplayInterval > 0 ? head.DisplayInterval : calendar.DisplayInterval;
        }

        /// <summary>
        /// True when the calendar is open on the day.
        /// </summary>
        public bool IsOpen(DateTime date)
        {
            if (GetCalendarTemplate(date) != null)
            {
                ListCalendarTemplateDay day = GetTemplateDay(date);
                return day != null && day.IsOpen;
            }
            return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday && calendar.EndTime > calendar.StartTime;
        }

        /// <summary>
        /// The active template day in force on the date (day n of the template's cycle counted
        /// from the relation's start); null when no template is in force or it has no such day.
        /// </summary>
        public ListCalendarTemplateDay GetTemplateDay(DateTime date)
        {
            RelCalendarCalendarTemplateHead relation = GetCalendarTemplateRelation(date);
            ListCalendarTemplateHead head = relation == null ? null : relation.CalendarTemplateHead;
            if (head == null || head.NumDays <= 0)
            {
                return null;
            }
            short templateDay = (short)((date.Date - relation.StartDate.Date).Days % head.NumDays + 1);
            IEntityObjectList<ListCalendarTemplateDay> days = head.ListCalendarTemplateDayCalendarTemplateHead.Find("TemplateDay = {0} AND Inactive = {1}", templateDay, false);
            return days.Count == 0 ? null : days[0];
        }

        /// <summary>
        /// The provider the calendar books on the day.
        /// </summary>
        public Guid GetProviderUid(DateTime date)
        {
            return calendar.DefaultProviderUid;
        }

        /// <summary>
        /// The rank a new template relation of the calendar takes: above all it has.
        /// </summary>
        public int GetNextZIndex()
        {
            int next = 1;
            foreach (RelCalendarCalendarTemplateHead relation in calendar.RelCalendarCalendarTemplateHeadCalendar)
            {
                next = Math.Max(next, relation.ZIndex + 1);
            }
            return next;
        }
    }
}
