using System;
using System.Text;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.WebBrowser;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>
    /// The desktop's calendar panel: the appointments of the selected calendars on the selected
    /// day, listed by its page (the Calendar and Appointment script handlers).
    /// </summary>
    public class ControlDesktopCalendar : ControlDesktopBrowser
    {
        /// <summary>
        /// The panel on <paramref name="parentForm"/>, showing the user's own calendar today.
        /// </summary>
        public ControlDesktopCalendar(PrmDOForm parentForm)
        {
            Name = "controlDesktopCalendar";
            SelectedDate = DateTime.Today;
            SelectedCalendars = new SelectedItemsCollection();
            SortDirection = SortDirection.Ascending;
            // The debug start opens the desktop with no user logged in.
            Guid calendarUid = PrmApplication.ApplicationContext.CurrentUser?.CalendarUid ?? Guid.Empty;
            if (calendarUid != Guid.Empty)
            {
                SelectedCalendars.Add(new SelectedItem(calendarUid, null, null));
            }
            WebBrowser.AddExternalHandler(new Web.External.Desktop.Calendar(parentForm, WebBrowser));
            WebBrowser.AddExternalHandler(new Web.External.Appointment(parentForm, WebBrowser));
        }

        /// <summary>The day shown.</summary>
        public DateTime SelectedDate { get; set; }

        /// <summary>The calendars shown; more than one shows the dispatcher view.</summary>
        public SelectedItemsCollection SelectedCalendars { get; private set; }

        public bool IsSortDirectionAscending
        {
            get { return SortDirection == SortDirection.Ascending; }
        }

        /// <summary>Where the page was scrolled to, kept across reloads.</summary>
        public int LastScrollPosition { get; set; }

        /// <summary>True when the user's settings sync the calendar to Outlook.</summary>
        public bool SyncOutlookEnabled { get; private set; }

        /// <summary>Enables the Outlook sync when the user's settings ask for it on this machine.</summary>
        public void ChangeState_buttonSyncOutlook()
        {
            var element = PrmApplication.ApplicationContext.CurrentUser?.GetSettingElement("OutlookSync");
            SyncOutlookEnabled = element != null && element.GetAttribute("SyncPRMCalendarToOutlook") == "true"
                && string.Equals(element.GetAttribute("SyncComputerName"), Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The appointments (ViewAppointment) of the selected calendars on the selected day.</summary>
        protected override object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            return Web.External.Appointments.GetAppointments(ScheduleViewType.List, SelectedDate.Date, SelectedDate.Date.AddDays(1), SelectedCalendars, new ViewAppointmentFactory(context), false);
        }

        /// <summary>
        /// The address of the schedule page for the calendars, day and view (as Schedule.init reads it).
        /// </summary>
        public static string BuildSchedulerUrl(Guid[] calendarUids, DateTime date, ScheduleViewType view)
        {
            var url = new StringBuilder(new Uri(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ControlDesktopCalendar).Assembly.Location), "Web", "Scheduler", "Schedule.htm")).AbsoluteUri);
            url.Append("?view=").Append(view);
            url.Append("&date=").Append(Uri.EscapeDataString(date.ToShortDateString()));
            foreach (Guid uid in calendarUids)
            {
                url.Append("&uid=").Append(uid);
            }
            return url.ToString();
        }
    }
}
