using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A calendar template: a cycle of NumDays template days with their hours and slots.
    /// </summary>
    public class ListCalendarTemplateHead : EntityObject
    {
        /// <summary>
        /// The template's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// Notes on the template.
        /// </summary>
        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
            set { SetColumnValue("Notes", value); }
        }

        /// <summary>
        /// The colour the template is shown in (HTML colour).
        /// </summary>
        public string Color
        {
            get { return GetColumnValue<string>("Color"); }
            set { SetColumnValue("Color", value); }
        }

        /// <summary>
        /// The number of days in the template's cycle.
        /// </summary>
        public short NumDays
        {
            get { return GetColumnValue<short>("NumDays"); }
            set { SetColumnValue("NumDays", value); }
        }

        /// <summary>
        /// The default opening time in minutes after midnight.
        /// </summary>
        public short StartTime
        {
            get { return GetColumnValue<short>("StartTime"); }
            set { SetColumnValue("StartTime", value); }
        }

        /// <summary>
        /// The default closing time in minutes after midnight.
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
        /// The template's uid.
        /// </summary>
        public Guid CalendarTemplateHeadUid
        {
            get { return GetColumnValue<Guid>("CalendarTemplateHeadUid"); }
        }

        /// <summary>
        /// The days of the template.
        /// </summary>
        public IEntityObjectList<ListCalendarTemplateDay> ListCalendarTemplateDayCalendarTemplateHead
        {
            get { return GetRelatedObjects<ListCalendarTemplateDay>("CalendarTemplateHeadUid"); }
        }
    }
}
