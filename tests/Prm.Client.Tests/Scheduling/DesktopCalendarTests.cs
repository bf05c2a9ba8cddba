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
using Xunit;

namespace Prm.Client.Tests.Scheduling
{
    /// <summary>The desktop calendar's appointment list and the patient appointments page.</summary>
    [Collection("WinForms")]
    public class DesktopCalendarTests
    {
        [Fact]
        public void DesktopCalendarListsTheDaysAppointmentsOfTheUsersCalendar()
        {
            using (var session = new Scheduling())
            using (var form = new PrmDOForm())
            {
                Guid calendar = Scheduling.Calendar("Dr. Dev", BookingLevels.AllowMany);
                Guid patient = Scheduling.Insert(typeof(Person), "FirstName", "Ada", "LastName", "Lovelace");
                Scheduling.Insert(typeof(ListAppointmentStatus), SystemGuid.CheckedInAppointmentStatusUid, "Name", "Checked In", "Color", 1);
                Scheduling.Insert(typeof(ListAppointmentStatus), SystemGuid.DischargedAppointmentStatusUid, "Name", "Discharged", "Color", 2);
                if (Scheduling.Rows(typeof(ListAppointmentStatus), "AppointmentStatusUid = '" + SystemGuid.ReadyToDischageAppointmentStatusUid + "'").Length == 0)
                {
                    Scheduling.Insert(typeof(ListAppointmentStatus), SystemGuid.ReadyToDischageAppointmentStatusUid, "Name", "Ready To Discharge", "Color", 3);
                }
                Guid today = Scheduling.Appointment(calendar, patient, DateTime.Today.AddHours(9), 30);
                Scheduling.Appointment(calendar, patient, DateTime.Today.AddDays(1).AddHours(9), 30);
                PrmApplication.ApplicationContext.CurrentUser.CalendarUid = calendar;

                var panel = new ControlDesktopCalendar(form);
                form.Controls.Add(panel);
                var page = panel.WebBrowser.axWebBrowser;

                var xml = new XmlDocument();
                xml.LoadXml("<root>" + Scheduling.Run(page, "cyviRix.Appointment.OverviewAppointmentXMLString") + "</root>");
                XmlElement list = (XmlElement)xml.DocumentElement.FirstChild;
                Assert.Equal("ViewAppointments", list.Name);
                Assert.Equal("1", list.GetAttribute("patientAppointmentCount"));
                Assert.Equal("0", list.GetAttribute("showCalendar"));
                Assert.Equal(today.ToString(), ((XmlElement)list.SelectSingleNode("ViewAppointment")).GetAttribute("AppointmentUid"));
                Assert.Equal("Ada Lovelace", ((XmlElement)list.SelectSingleNode("ViewAppointment")).GetAttribute("FullName"));
                Assert.Equal(DateTime.Today.ToString("d"), Scheduling.Run(page, "cyviRix.Calendar.CalendarDT"));
                Assert.Equal(true, Scheduling.Run(page, "cyviRix.Calendar.IsSortDirectionAscending"));
            }
        }

        [Fact]
        public void PatientAppointmentsPageListsThemWithAndWithoutCancelledOnes()
        {
            using (var session = new Scheduling())
            using (var form = new PrmFormBrowser())
            {
                Guid patient = Scheduling.Insert(typeof(Person), "FirstName", "Bo", "LastName", "Rae");
                Scheduling.Insert(typeof(cyviRix.Prm.BusinessObject.Patient), patient);
                Guid calendar = Scheduling.Calendar("Dr. Dev", BookingLevels.AllowMany);
                Guid kept = Scheduling.Appointment(calendar, patient, DateTime.Today.AddDays(3).AddHours(10), 20, "Knee <left>");
                Guid cancelled = Scheduling.Insert(typeof(cyviRix.Prm.BusinessObject.Appointment), "PatientUid", patient, "CalendarUid", calendar, "StartDateTime", DateTime.Today.AddDays(4), "Duration", 20,
                    "AppointmentStatusUid", Scheduling.Status("Cancelled", cancels: true), "Reason", "Flu");
                form.PatientUid = patient;
                // The user's settings outlive the run; a former run's click hid the cancelled ones.
                PrmApplication.ApplicationContext.CurrentUser.SetSetting(SettingType.Workstation, "IncludeCancelledAppointments", true, false);
                form.WebBrowser.AddExternalHandler(new Appointments(form, form.WebBrowser));
                var page = form.WebBrowser.axWebBrowser;

                string all = (string)Scheduling.Run(page, "cyviRix.Appointments.DisplayAppointments()");
                Assert.Contains("editAppointment(\"" + kept + "\")", all);
                Assert.Contains("editAppointment(\"" + cancelled + "\")", all);
                Assert.Contains("Knee &lt;left&gt;", all);
                Assert.Contains("<td><unknown></td>", all);

                ToolStripItem button = form.ToolStripContainer.TopToolStripPanel.Controls.OfType<PrmToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Name == "btnShowCancelledAppointments");
                button.PerformClick();
                string withoutCancelled = (string)Scheduling.Run(page, "cyviRix.Appointments.DisplayAppointments()");
                Assert.Contains(kept.ToString(), withoutCancelled);
                Assert.DoesNotContain(cancelled.ToString(), withoutCancelled);
                Assert.DoesNotContain(kept.ToString(), (string)Scheduling.Run(page, "cyviRix.Appointments.DisplayFutureAppointments('" + kept + "')"));
            }
        }
    }
}
