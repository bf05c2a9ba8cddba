using System;
using System.Collections.Generic;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A calendar appointments are booked on (a provider's, a room's ...), with its office hours and booking rule.
    /// </summary>
    public class ListCalendar : EntityObject
    {
        /// <summary>
        /// The calendar's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// How many appointments a slot may hold (BookingLevels).
        /// </summary>
        public int BookingLevel
        {
            get { return GetColumnValue<int>("BookingLevel"); }
            set { SetColumnValue("BookingLevel", value); }
        }

        /// <summary>
        /// True when the calendar is no longer used.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
            set { SetColumnValue("Inactive", value); }
        }

        /// <summary>
        /// The provider booked by default.
        /// </summary>
        public Guid DefaultProviderUid
        {
            get { return GetColumnValue<Guid>("DefaultProviderUid"); }
            set { SetColumnValue("DefaultProviderUid", value); }
        }

        /// <summary>
        /// The service site booked by default.
        /// </summary>
        public Guid DefaultServiceSiteUid
        {
            get { return GetColumnValue<Guid>("DefaultServiceSiteUid"); }
            set { SetColumnValue("DefaultServiceSiteUid", value); }
        }

        /// <summary>
        /// True when the schedule shows the calendar's provider by name.
        /// </summary>
        public bool DisplayProviderName
        {
            get { return GetColumnValue<bool>("DisplayProviderName"); }
            set { SetColumnValue("DisplayProviderName", value); }
        }

        /// <summary>
        /// The calendar's time zone.
        /// </summary>
        public string TimeZone
        {
            get { return GetColumnValue<string>("TimeZone"); }
            set { SetColumnValue("TimeZone", value); }
        }

        /// <summary>
        /// The opening time in minutes after midnight.
        /// </summary>
        public short StartTime
        {
            get { return GetColumnValue<short>("StartTime"); }
            set { SetColumnValue("StartTime", value); }
        }

        /// <summary>
        /// The closing time in minutes after midnight.
        /// </summary>
        public short EndTime
        {
            get { return GetColumnValue<short>("EndTime"); }
            set { SetColumnValue("EndTime", value); }
        }

        /// <summary>
        /// The length of a slot in minutes.
        /// </summary>
        public short DisplayInterval
        {
            get { return GetColumnValue<short>("DisplayInterval"); }
            set { SetColumnValue("DisplayInterval", value); }
        }

        /// <summary>
        /// The calendar's uid.
        /// </summary>
        public Guid CalendarUid
        {
            get { return GetColumnValue<Guid>("CalendarUid"); }
        }

        /// <summary>
        /// The default provider's practice data; null when the calendar has none.
        /// </summary>
        public Provider DefaultProvider
        {
            get { return GetRelatedObject<Provider>("DefaultProviderUid"); }
        }

        /// <summary>
        /// The templates assigned to the calendar.
        /// </summary>
        public IEntityObjectList<RelCalendarCalendarTemplateHead> RelCalendarCalendarTemplateHeadCalendar
        {
            get { return GetRelatedObjects<RelCalendarCalendarTemplateHead>("CalendarUid"); }
        }

        /// <summary>
        /// The calendar's hours and templates by date.
        /// </summary>
        public CalendarUtilities CalendarUtilities
        {
            get { return new CalendarUtilities(this); }
        }

        /// <summary>
        /// The template slots of the calendar that overlap the time from <paramref name="start"/>
        /// to <paramref name="end"/>, less those taken out on their date.
        /// </summary>
        public static List<TemplateDaySlot> InAllocatedBlockedTime(ObjectContext context, Guid calendarUid, DateTime start, DateTime end)
        {
            var slots = new List<TemplateDaySlot>();
            ListCalendar calendar = new ListCalendarFactory(context).FindObject(calendarUid);
            if (calendar == null)
            {
                return slots;
            }
            for (DateTime day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                RelCalendarCalendarTemplateHead relation = calendar.CalendarUtilities.GetCalendarTemplateRelation(day);
                ListCalendarTemplateDay dayOfTemplate = calendar.CalendarUtilities.GetTemplateDay(day);
                if (dayOfTemplate != null && dayOfTemplate.IsOpen)
                {
                    foreach (ListCalendarTemplateDaySlot slot in dayOfTemplate.ListCalendarTemplateDaySlotCalendarTemplateDay)
                    {
                        DateTime slotStart = day.AddMinutes(slot.StartTime);
                        DateTime slotEnd = day.AddMinutes(slot.EndTime);
                        bool excluded = new RelCalendarTemplateHeadDaySlotExcludeFactory(context).FindFirst(
                            "RelCalendarCalendarTemplateHeadUid = {0} AND Date >= {1} AND Date < {2} AND StartTime = {3} AND AppointmentTypeUid = {4}",
                            relation.RelCalendarCalendarTemplateHeadUid, day, day.AddDays(1), slot.StartTime, slot.AppointmentTypeUid) != null;
                        if (slotStart < end && slotEnd > start && !excluded)
                        {
                            slots.Add(new TemplateDaySlot(slot, day));
                        }
                    }
                }
            }
            return slots;
        }
    }
}
