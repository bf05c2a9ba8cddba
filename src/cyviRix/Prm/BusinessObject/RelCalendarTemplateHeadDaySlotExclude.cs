using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A template slot (allocation or block) taken out of a calendar on one date.
    /// </summary>
    public class RelCalendarTemplateHeadDaySlotExclude : EntityObject
    {
        /// <summary>
        /// The template relation the slot comes from.
        /// </summary>
        public Guid RelCalendarCalendarTemplateHeadUid
        {
            get { return GetColumnValue<Guid>("RelCalendarCalendarTemplateHeadUid"); }
            set { SetColumnValue("RelCalendarCalendarTemplateHeadUid", value); }
        }

        /// <summary>
        /// The date the slot is taken out on.
        /// </summary>
        public DateTime Date
        {
            get { return GetColumnValue<DateTime>("Date"); }
            set { SetColumnValue("Date", value); }
        }

        /// <summary>
        /// The slot's start in minutes after midnight.
        /// </summary>
        public short StartTime
        {
            get { return GetColumnValue<short>("StartTime"); }
            set { SetColumnValue("StartTime", value); }
        }

        /// <summary>
        /// The slot's appointment type.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
            set { SetColumnValue("AppointmentTypeUid", value); }
        }

        /// <summary>
        /// The length taken out in minutes; DB null for the whole slot.
        /// </summary>
        public short Duration
        {
            get { return GetColumnValue<short>("Duration"); }
            set { SetColumnValue("Duration", value); }
        }
    }
}
