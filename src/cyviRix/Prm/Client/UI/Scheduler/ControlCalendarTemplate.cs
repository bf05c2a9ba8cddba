using System;
using cyviRix.Prm.Client.Web.External.Scheduler;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// A calendar template's editor: its days and slots (the CalendarTemplateSlots page), in the
    /// FormEdit that edits the template.
    /// </summary>
    public class ControlCalendarTemplate : ControlSchedulerPageEdit
    {
        public ControlCalendarTemplate()
            : base("CalendarTemplateSlots", (form, browser) => new CalendarTemplateSlots(form, browser))
        {
        }

        /// <summary>The template edited.</summary>
        public Guid CalendarTemplateHeadUid { get; set; }
    }
}
