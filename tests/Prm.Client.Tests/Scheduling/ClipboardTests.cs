using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MainMenu = cyviRix.Prm.Client.UI.MainMenu;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using WebEngine;
using Xunit;

namespace Prm.Client.Tests.Scheduling
{
    /// <summary>The appointment clipboard: putting appointments on it and dropping them on slots, through cyviRix.AppointmentClipboard on the clipboard slider's page.</summary>
    [Collection("WinForms")]
    public class ClipboardTests
    {
        /// <summary>
        /// Calendars made by Scheduling.Calendar run from 8:00 to 17:00, so hours 17 and 18 of this
        /// day are after hours.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2031, 2, 3);

        /// <summary>
        /// Adds a clipboard slider to the form and returns the WebView that Run drives.
        /// </summary>
        private static WebView Page(PrmFormBrowser form)
        {
            var slider = new ControlSliderAppointmentClipboard(form, "<Waiting />", 60000);
            form.Controls.Add(slider);
            return slider.WebBrowser.axWebBrowser;
        }

        /// <summary>
        /// Builds the semicolon-separated slot string the drops take: "calendar", the calendar uid,
        /// an empty guid, the day, the start time, "test", 1 or 0 for whether the slot already
        /// holds an appointment, and 0. A free 10:00 slot on calendar c reads
        /// "calendar;c;&lt;empty&gt;;&lt;day&gt;;&lt;day&gt; 10:00;test;0;0".
        /// </summary>
        private static string Slot(Guid calendar, DateTime start, bool hasAppointment)
        {
            return "calendar;" + calendar + ";" + Guid.Empty + ";" + start.ToString("yyyy-MM-dd") + ";" + start.ToString("yyyy-MM-dd HH:mm") + ";test;" + (hasAppointment ? "1" : "0") + ";0";
        }

        /// <summary>
        /// Takes the first row matching the uid; it throws when no row matches.
        /// </summary>
        private static DataRow Row(Guid appointment)
        {
            return Scheduling.Rows(typeof(Appointment), "AppointmentUid = '" + appointment + "'")[0];
        }

        /// <summary>The names of the patients the clipboard slider lists.</summary>
        private static string[] Listed(WebView page)
        {
            // Reads the slider's overview XML and returns each listed entry's FullName attribute,
            // or an empty array when none are listed.
            var xml = new XmlDocument();
            xml.LoadXml((string)Scheduling.Run(page, "cyviRix.AppointmentClipboard.OverviewXMLString"));
            return xml.SelectNodes("/ViewFindAppointmentClipboards/ViewFindAppointmentClipboard").Cast<XmlElement>().Select(e => e.GetAttribute("FullName")).ToArray();
        }

        [Fact]
        public void AnAppointmentPutOnTheClipboardIsListedAndDroppingItEmptiesTheSliderAndTheButton()
        {
            using (var session = new Scheduling("Schedule"))
            {
                Guid calendar = Scheduling.Calendar("Clip 1", BookingLevels.AllowMany);
                Guid appointment = Scheduling.Appointment(calendar, Scheduling.Insert(typeof(Person), "FirstName", "Eve", "LastName", "Fox"), Day.AddHours(9), 30);
                // The try/finally disposes the schedule form even when an assert fails, before the
                // session itself is disposed.
                PrmFormBrowser form = MainMenu.OpenSchedule(new MainMenu(), new[] { calendar }, Day, ScheduleViewType.OneDay);
                try
                {
                    Scheduling.Run(form.WebBrowser.axWebBrowser, "cyviRix.Schedule.init(document.body)");
                    var slider = (ControlSliderAppointmentClipboard)form.Controls.Find("Scheduler_ControlAppointmentClipboard", true).Single();
                    WebView page = slider.WebBrowser.axWebBrowser;
                    ToolStripButton button = form.ToolStripContainer.TopToolStripPanel.Controls.OfType<SchedulerToolStrip>().Single().AppointmentClipboardButton;
                    // Setting a descending sort on the slider is expected to reach the page as
                    // IsSortDirectionAscending false.
                    slider.SortOrderings = new[] { new Neo.Core.PropertyComparer("StartDateTime", Neo.Core.SortDirection.Descending) };
                    Assert.Equal(false, Scheduling.Run(page, "cyviRix.AppointmentClipboardSlider.IsSortDirectionAscending"));

                    // Copying to the clipboard returns true, stamps the session user into
                    // ClipboardUserUid, lists the patient as "first last" and checks the toolbar
                    // button.
                    Assert.Equal(true, Scheduling.Run(page, "cyviRix.AppointmentClipboard.CopyCalendarToClipboard('" + appointment + "')"));
                    Assert.Equal(session.Person, Row(appointment)["ClipboardUserUid"]);
                    Assert.Equal(new[] { "Eve Fox" }, Listed(page));
                    Assert.True(button.Checked);

                    // An id prefixed "clipboard" with button 1 on a free slot moves the
                    // appointment. The claim resets to Guid.Empty, and the user's list, the slider
                    // and the button are expected to empty together.
                    Scheduling.Run(page, "cyviRix.AppointmentClipboard.DropAppointment('clipboard" + appointment + "', '" + Slot(calendar, Day.AddHours(10), false) + "', 1)");
                    Assert.Equal(Day.AddHours(10), Row(appointment)["StartDateTime"]);
                    Assert.Equal(Guid.Empty, Row(appointment)["ClipboardUserUid"]);
                    Assert.Empty(CurrentUser.AppointmentClipboardList);
                    Assert.Empty(Listed(page));
                    Assert.False(button.Checked);
                }
                finally
                {
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void DropsMoveOrCopyOrAreRefusedLeavingNothingChangedOrClaimed()
        {
            // The appointmentoverbook right is granted here in addition to Schedule.
            using (var session = new Scheduling("Schedule", "appointmentoverbook"))
            using (var form = new PrmFormBrowser())
            {
                Guid from = Scheduling.Calendar("Clip from", BookingLevels.AllowMany);
                Guid many = Scheduling.Calendar("Clip many", BookingLevels.AllowMany);
                // This calendar allows only one appointment per slot; the other two allow many.
                Guid one = Scheduling.Calendar("Clip one", BookingLevels.OnlyAllowOne);
                Guid rescheduled = Scheduling.Status("Rescheduled");
                Guid moved = Scheduling.Appointment(from, Guid.NewGuid(), Day.AddHours(9), 30);
                Guid copied = Scheduling.Appointment(from, Guid.NewGuid(), Day.AddHours(11), 30);
                Guid refused = Scheduling.Appointment(from, Guid.NewGuid(), Day.AddHours(13), 30);
                // Blockers: one fills the 14:00 slot on the one-per-slot calendar, and one starts
                // at 16:45 for 30 minutes on the many calendar, running until 17:15, past closing.
                Scheduling.Appointment(one, Guid.NewGuid(), Day.AddHours(14), 30);
                Scheduling.Appointment(many, Guid.NewGuid(), Day.AddHours(16).AddMinutes(45), 30);
                WebView page = Page(form);

                // Move: a left-button drop onto an empty slot of another calendar.
                Scheduling.Run(page, "cyviRix.AppointmentClipboard.DropAppointment('calendar" + moved + "', '" + Slot(many, Day.AddHours(10), false) + "', 1)");
                Assert.Equal(many, Row(moved)["CalendarUid"]);
                Assert.Equal(Day.AddHours(10), Row(moved)["StartDateTime"]);
                // The move keeps the 30-minute length: a 10:00 start ends at 10:30.
                Assert.Equal(Day.AddHours(10).AddMinutes(30), Row(moved)["EndDateTime"]);
                Assert.Equal(Guid.Empty, Row(moved)["ClipboardUserUid"]);

                // Copy: the copy goes on the slot, the original stays with the status chosen.
                Scheduling.Run(page, "cyviRix.AppointmentClipboard.DropAppointment(2, 'calendar" + copied + "', '" + Slot(many, Day.AddHours(12), false) + "', '" + rescheduled + "')");
                Assert.Equal(from, Row(copied)["CalendarUid"]);
                Assert.Equal(Day.AddHours(11), Row(copied)["StartDateTime"]);
                Assert.Equal(rescheduled, Row(copied)["AppointmentStatusUid"]);
                // DataTable.Select needs the start time as a #MM/dd/yyyy HH:mm# literal.
                DataRow copy = Scheduling.Rows(typeof(Appointment), "CalendarUid = '" + many + "' AND StartDateTime = #" + Day.AddHours(12).ToString("MM/dd/yyyy HH:mm") + "#")[0];
                Assert.Equal(Guid.Empty, copy["ClipboardUserUid"]);

                // Overbooking a calendar that allows many is confirmed by the user.
                session.Answer(DialogResult.Yes);
                // The slot is flagged as holding an appointment: at 12:00 the copy is already
                // there.
                Scheduling.Run(page, "cyviRix.AppointmentClipboard.DropAppointment('calendar" + moved + "', '" + Slot(many, Day.AddHours(12), true) + "', 1)");
                Assert.True(session.AllAnswered);
                Assert.Equal(Day.AddHours(12), Row(moved)["StartDateTime"]);

                // A slot that holds one on a one-per-slot calendar is refused, and nothing changes.
                int count = Scheduling.Rows(typeof(Appointment), "").Length;
                session.Answer(DialogResult.OK);
                Scheduling.Run(page, "cyviRix.AppointmentClipboard.DropAppointment('calendar" + refused + "', '" + Slot(one, Day.AddHours(14), true) + "', 1)");
                Assert.True(session.AllAnswered);
                Assert.Equal(from, Row(refused)["CalendarUid"]);
                Assert.Equal(Day.AddHours(13), Row(refused)["StartDateTime"]);
                Assert.Equal(Guid.Empty, Row(refused)["ClipboardUserUid"]);
                Assert.Equal(count, Scheduling.Rows(typeof(Appointment), "").Length);

                // After hours the slot must be free: one that overlaps an appointment starting earlier is refused.
                session.Answer(DialogResult.OK);
                // The 17:00 slot is free by its own flag, but the 16:45 appointment runs until
                // 17:15, so the drop is expected to be refused.
                Scheduling.Run(page, "cyviRix.AppointmentClipboard.DropAppointment('calendar" + refused + "', '" + Slot(many, Day.AddHours(17), false) + "', 1)");
                Assert.True(session.AllAnswered);
                Assert.Equal(from, Row(refused)["CalendarUid"]);
                Assert.Equal(Day.AddHours(13), Row(refused)["StartDateTime"]);
                Assert.Equal(Guid.Empty, Row(refused)["ClipboardUserUid"]);
                Assert.Equal(count, Scheduling.Rows(typeof(Appointment), "").Length);

                // A free slot after hours is moved to once the user confirms it in the editor.
                session.AnswerEdit<TextBox>("reason", box => box.Text = "Late");
                Scheduling.Run(page, "cyviRix.AppointmentClipboard.DropAppointment('calendar" + refused + "', '" + Slot(many, Day.AddHours(18), false) + "', 1)");
                Assert.True(session.AllAnswered);
                Assert.Equal(many, Row(refused)["CalendarUid"]);
                Assert.Equal(Day.AddHours(18), Row(refused)["StartDateTime"]);
                Assert.Equal("Late", Row(refused)["Reason"]);
                // The count is unchanged because this drop moves the appointment and does not copy
                // it.
                Assert.Equal(count, Scheduling.Rows(typeof(Appointment), "").Length);
            }
        }
    }
}
