using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A calendar template in force on a calendar from a start date (a later relation with a higher ZIndex overrides); with no template it hides the days it covers.
    /// </summary>
    public class RelCalendarCalendarTemplateHead : EntityObject
    {
        /// <summary>
        /// The calendar.
        /// </summary>
        public Guid CalendarUid
        {
            get { return GetColumnValue<Guid>("CalendarUid"); }
            set { SetColumnValue("CalendarUid", value); }
        }

        /// <summary>
        /// The template; Guid.Empty for hidden days.
        /// </summary>
        public Guid CalendarTemplateHeadUid
        {
            get { return GetColumnValue<Guid>("CalendarTemplateHeadUid"); }
            set { SetColumnValue("CalendarTemplateHeadUid", value); }
        }

        /// <summary>
        /// The first day the relation covers.
        /// </summary>
        public DateTime StartDate
        {
            get { return GetColumnValue<DateTime>("StartDate"); }
            set { SetColumnValue("StartDate", value); }
        }

        /// <summary>
        /// The last day it covers; DB null for open-ended.
        /// </summary>
        public DateTime EndDate
        {
            get { return GetColumnValue<DateTime>("EndDate"); }
            set { SetColumnValue("EndDate", value); }
        }

        /// <summary>
        /// The relation's rank: among relations covering a day the highest wins.
        /// </summary>
        public int ZIndex
        {
            get { return GetColumnValue<int>("ZIndex"); }
            set { SetColumnValue("ZIndex", value); }
        }

        /// <summary>
        /// The relation's uid.
        /// </summary>
        public Guid RelCalendarCalendarTemplateHeadUid
        {
            get { return GetColumnValue<Guid>("RelCalendarCalendarTemplateHeadUid"); }
        }

        /// <summary>
        /// The template; null for hidden days.
        /// </summary>
        public ListCalendarTemplateHead CalendarTemplateHead
        {
            get { return GetRelatedObject<ListCalendarTemplateHead>("CalendarTemplateHeadUid"); }
        }

        /// <summary>
        /// True when the relation covers <paramref name="date"/>.
        /// </summary>
        public bool Covers(DateTime date)
        {
            return StartDate.Date <= date.Date && (IsDBNullValue("EndDate") || EndDate.Date >= date.Date);
        }

        /// <summary>
        /// Takes the day out of the relation: a relation without template for that day alone is put
        /// above it.
        /// </summary>
        public void RemoveDay(DateTime date)
        {
            var factory = new RelCalendarCalendarTemplateHeadFactory(Context);
            RelCalendarCalendarTemplateHead hidden = factory.CreateObject();
            hidden.CalendarUid = CalendarUid;
            hidden.StartDate = date.Date;
            hidden.EndDate = date.Date;
            hidden.ZIndex = new ListCalendarFactory(Context).FindObject(CalendarUid).CalendarUtilities.GetNextZIndex();
        }
    }
}
