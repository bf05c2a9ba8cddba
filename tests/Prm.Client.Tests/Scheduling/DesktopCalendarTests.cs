/*
 * Drives two pages that list appointments through their page scripts. The first is the desktop
 * start page's calendar panel, which is opened on a thread of its own and reached through Ui.On.
 * The second is a browser form that shows one patient's appointments, with its external handler
 * attached. Each test puts rows into the test server's tables first, then reads what the page
 * script returns and checks it against those rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.Web.External;
using Prm.Client.Tests.Desktop;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Scheduling
{
    /// <summary>The desktop start page's calendar panel and the patient appointments page.</summary>
    [Collection("WinForms")]
    public class DesktopCalendarTests
    {
        [Fact]
        public void DesktopStartPageListsTodaysAppointmentsOfTheUsersCalendar()
        {
            // This test logs in through DesktopData rather than opening a Scheduling session, so
            // it has no session to dispose.
            DesktopData.LogIn();
            Guid calendar = Scheduling.Calendar("Dr. Dev", BookingLevels.AllowMany);
            Guid patient = Scheduling.Insert(typeof(Person), "FirstName", "Ada", "LastName", "Lovelace");
            // These three status rows are made to exist before the desktop opens. The tables
            // outlive a test, so each row is inserted only when none with that uid is found, which
            // keeps a second run from adding a duplicate key.
            foreach (Guid status in new[] { SystemGuid.CheckedInAppointmentStatusUid, SystemGuid.DischargedAppointmentStatusUid, SystemGuid.ReadyToDischageAppointmentStatusUid })
            {
                if (Scheduling.Rows(typeof(ListAppointmentStatus), "AppointmentStatusUid = '" + status + "'").Length == 0)
                {
                    Scheduling.Insert(typeof(ListAppointmentStatus), status, "Name", "Status " + status, "Color", 1);
                }
            }
            // Only this appointment falls on today. Tomorrow's is there so that the count of 1
            // checked below shows the panel lists today's alone.
            Guid today = Scheduling.Appointment(calendar, patient, DateTime.Today.AddHours(9), 30);
            Scheduling.Appointment(calendar, patient, DateTime.Today.AddDays(1).AddHours(9), 30);
            // This is set before the desktop is started, so the panel opens on this calendar.
            PrmApplication.ApplicationContext.CurrentUser.CalendarUid = calendar;

            // The desktop runs on its own thread, so every touch of it below goes through Ui.On,
            // and the finally block closes it even when an assertion fails.
            var desktop = (FormDesktop)PrmForm.ReturnStartThreadedForm("cyviRix.Prm.Client.UI.Desktop.FormDesktop", null);
            try
            {
                Assert.False(Ui.On(desktop, () => desktop.SettingUp));
                var page = desktop.DesktopPanels.OfType<ControlDesktopCalendar>().Single().WebBrowser.axWebBrowser;
                // Runs a script statement on the desktop's thread and waits there for its result.
                Func<string, object> run = statement => Ui.On(desktop, () => page.RunScript(statement).GetAwaiter().GetResult());

                var xml = new XmlDocument();
                // The script's string is wrapped in a root element so it parses as one document;
                // its first child is the appointment list itself.
                xml.LoadXml("<root>" + run("cyviRix.Appointment.OverviewAppointmentXMLString") + "</root>");
                XmlElement list = (XmlElement)xml.DocumentElement.FirstChild;
                Assert.Equal("ViewAppointments", list.Name);
                Assert.Equal("1", list.GetAttribute("patientAppointmentCount"));
                Assert.Equal("0", list.GetAttribute("showCalendar"));
                Assert.Equal(today.ToString(), ((XmlElement)list.SelectSingleNode("ViewAppointment")).GetAttribute("AppointmentUid"));
                Assert.Equal("Ada Lovelace", ((XmlElement)list.SelectSingleNode("ViewAppointment")).GetAttribute("FullName"));
                // The panel's date is compared in the current culture's short date format, the
                // string DateTime.Today.ToString("d") gives.
                Assert.Equal(DateTime.Today.ToString("d"), run("cyviRix.Calendar.CalendarDT"));
                Assert.Equal(true, run("cyviRix.Calendar.IsSortDirectionAscending"));
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void PatientAppointmentsPageListsThemWithAndWithoutCancelledOnes()
        {
            // Here a Scheduling session logs in a user of its own; the inner using disposes the
            // form before the session ends.
            using (var session = new Scheduling())
            using (var form = new PrmFormBrowser())
            {
                Guid patient = Scheduling.Insert(typeof(Person), "FirstName", "Bo", "LastName", "Rae");
                Scheduling.Insert(typeof(cyviRix.Prm.BusinessObject.Patient), patient);
                Guid calendar = Scheduling.Calendar("Dr. Dev", BookingLevels.AllowMany);
                Guid kept = Scheduling.Appointment(calendar, patient, DateTime.Today.AddDays(3).AddHours(10), 20, "Knee <left>");
                // The cancelled appointment is inserted directly with a status flagged as
                // cancelling, so it does not get the Scheduled status that Scheduling.Appointment
                // gives.
                Guid cancelled = Scheduling.Insert(typeof(cyviRix.Prm.BusinessObject.Appointment), "PatientUid", patient, "CalendarUid", calendar, "StartDateTime", DateTime.Today.AddDays(4), "Duration", 20,
                    "AppointmentStatusUid", Scheduling.Status("Cancelled", cancels: true), "Reason", "Flu");
                form.PatientUid = patient;
                // The user's settings outlive the run; a former run's click hid the cancelled ones.
                PrmApplication.ApplicationContext.CurrentUser.SetSetting(SettingType.Workstation, "IncludeCancelledAppointments", true, false);
                // The page's script reaches the client through this handler, so it is attached
                // before any page call below.
                form.WebBrowser.AddExternalHandler(new Appointments(form, form.WebBrowser));
                var page = form.WebBrowser.axWebBrowser;

                string all = (string)Scheduling.Run(page, "cyviRix.Appointments.DisplayAppointments()");
                Assert.Contains("editAppointment(\"" + kept + "\")", all);
                Assert.Contains("editAppointment(\"" + cancelled + "\")", all);
                // The reason's angle brackets come out escaped, so the page HTML-encodes text
                // taken from the rows.
                Assert.Contains("Knee &lt;left&gt;", all);
                Assert.Contains("<td><unknown></td>", all);

                ToolStripItem button = form.ToolStripContainer.TopToolStripPanel.Controls.OfType<PrmToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Name == "btnShowCancelledAppointments");
                // After this click the next listing leaves the cancelled appointment out, turning
                // off the setting made true above.
                button.PerformClick();
                string withoutCancelled = (string)Scheduling.Run(page, "cyviRix.Appointments.DisplayAppointments()");
                Assert.Contains(kept.ToString(), withoutCancelled);
                Assert.DoesNotContain(cancelled.ToString(), withoutCancelled);
                // DisplayFutureAppointments is given the kept appointment's uid and is expected to
                // leave that very appointment out of its list.
                Assert.DoesNotContain(kept.ToString(), (string)Scheduling.Run(page, "cyviRix.Appointments.DisplayFutureAppointments('" + kept + "')"));
            }
        }
    }
}
