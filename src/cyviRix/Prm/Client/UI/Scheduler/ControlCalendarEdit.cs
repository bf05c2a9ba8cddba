using System;
using cyviRix.Prm.Client.Web.External.Scheduler;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// A calendar's editor: the month grid of its template assignments (the
    /// CalendarTemplateAssignment page), in the FormEdit that edits the calendar.
    /// </summary>
    public class ControlCalendarEdit : ControlSchedulerPageEdit
    {
        public ControlCalendarEdit()
            : base("CalendarTemplateAssignment", (form, browser) => new CalendarTemplateAssignment(form, browser))
        {
        }

        /// <summary>The calendar edited.</summary>
        public Guid CalendarUid { get; set; }
    }
}
