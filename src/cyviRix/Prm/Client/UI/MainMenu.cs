using System;
using System.Linq;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>
    /// The main menu of a desktop window, and the screens the menu opens. The patient screens are
    /// not part of this build yet: their entries say so.
    /// </summary>
    public class MainMenu
    {
        /// <summary>The menu strip the window shows.</summary>
        public MenuStrip mainMenu = new MenuStrip { Name = "mainMenu" };

        /// <summary>A menu with the entries the tool strips' buttons click (Schedule).</summary>
        public MainMenu()
        {
            mainMenu.Items.Add(new ToolStripMenuItem("&Schedule", null, (sender, e) => OpenSchedule(this, new[] { Data.PrmApplication.ApplicationContext.CurrentUser.CalendarUid }, DateTime.Today, BusinessObject.ScheduleViewType.OneDay), "Schedule"));
        }

        /// <summary>Clicks the menu item of that name, wherever it is in the menu; an unknown name does nothing.</summary>
        public void ClickMenu(string name)
        {
            ToolStripItem item = mainMenu.Items.Find(name, true).FirstOrDefault();
            if (item != null)
            {
                item.PerformClick();
            }
        }

        /// <summary>Lets the user find a patient and returns the patient's uid (Guid.Empty: none chosen).</summary>
        public static Guid OpenFindPatient(IWin32Window owner, bool showNew, bool multiSelect)
        {
            throw new NotSupportedException("Finding a patient is not part of this build yet.");
        }

        /// <summary>Opens the demographics of the patient.</summary>
        public static void OpenPatientDemographics(IWin32Window owner, Guid patientUid)
        {
            throw new NotSupportedException("The patient demographics are not part of this build yet.");
        }

        /// <summary>Opens the note composer on the patient's visit.</summary>
        public static void OpenFullNoteComposer(IWin32Window owner, Guid patientUid, Guid appointmentUid, Guid visitUid)
        {
            throw new NotSupportedException("The note composer is not part of this build yet.");
        }

        /// <summary>
        /// Opens the schedule of the calendars on the date in the view; its tool strip's start page
        /// and message center click this menu.
        /// </summary>
        public static PrmFormBrowser OpenSchedule(MainMenu mainMenu, Guid[] calendarUids, DateTime date, BusinessObject.ScheduleViewType view)
        {
            var form = new PrmFormBrowser { MainMenu = mainMenu, Text = "Schedule" };
            string url = Desktop.ControlDesktopCalendar.BuildSchedulerUrl(calendarUids, date, view);
            form.FormSwitchName = url;
            form.WebBrowser.AddExternalHandler(new Web.External.Scheduler.Schedule(form, form.WebBrowser));
            form.WebBrowser.AddExternalHandler(new Web.External.Appointment(form, form.WebBrowser));
            form.WebBrowser.AddExternalHandler(new Web.External.AppointmentClipboard(form, form.WebBrowser));
            form.WebBrowser.AddExternalHandler(new Web.External.AppointmentType(form, form.WebBrowser));
            form.Show();
            form.Navigate(url);
            return form;
        }
    }
}
