/*
 * Opens the schedule page on test calendars and follows its round trips. The page signals each day
 * column it wants filled by clicking a hidden trigger element. A recorder answers each click by
 * calling the page's GetAppointments and keeps both the trigger values and the answers. The tests
 * change view, day, date and calendars through the toolbar and check which triggers and
 * appointment uids each change produces, then print or reach the desktop from the same toolbar.
 * PageScript is created before the page's init call, so the first triggers are caught.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.BaseControls;
using Application = System.Windows.Forms.Application;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar;
using Printing;
using WebEngine;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Scheduling
{
    /// <summary>The schedule page: opened from the main menu, drawn through cyviRix.Schedule, answered by GetAppointments, navigated and printed.</summary>
    [Collection("WinForms")]
    public class ScheduleTests
    {
        /// <summary>The page's script: each appointment trigger the handler clicks is answered with GetAppointments.</summary>
        private sealed class PageScript
        {
            /// <summary>
            /// Trigger values in the order clicked, kept until Take drains them.
            /// </summary>
            public readonly List<string> Triggers = new List<string>();
            /// <summary>
            /// Parsed GetAppointments answers, kept until AppointmentsAnswered drains them.
            /// </summary>
            public readonly List<XmlDocument> Answers = new List<XmlDocument>();

            public PageScript(WebView page)
            {
                // The page asks for data by clicking its hidden trigger element; clicks on any
                // other element are ignored.
                page.ElementClicked += element =>
                {
                    if (element.Element.Id != "hiddenXmlTrigger")
                    {
                        return;
                    }
                    Triggers.Add(element.value);
                    // A value looks like calendarUid;date;n. The first two fields are passed back
                    // to GetAppointments, and a first field of "error" fails the test at once.
                    string[] parts = element.value.Split(';');
                    Assert.NotEqual("error", parts[0]);
                    var answer = new XmlDocument();
                    // Blocks on the script task with Result inside the click handler, so the
                    // answer is recorded before the handler returns.
                    answer.LoadXml((string)page.RunScript("cyviRix.Schedule.GetAppointments('" + parts[0] + "', '" + parts[1] + "')").Result);
                    Answers.Add(answer);
                };
            }

            /// <summary>
            /// Drains the triggers so each check sees only those made since the previous call.
            /// </summary>
            public string[] Take()
            {
                string[] triggers = Triggers.ToArray();
                Triggers.Clear();
                return triggers;
            }

            public string[] AppointmentsAnswered()
            {
                // Collects the apptUid of every aps element under root across all answers, in
                // order, then clears the answers.
                string[] uids = Answers.SelectMany(a => a.SelectNodes("/root/aps").Cast<XmlElement>()).Select(e => e.GetAttribute("apptUid")).ToArray();
                Answers.Clear();
                return uids;
            }
        }

        [Fact]
        public void ScheduleDrawsItsViewsAnswersEachTriggerNavigatesAndPrints()
        {
            using (var session = new Scheduling())
            {
                // 5 March 2031 is a Wednesday. onAFriday lies two days later, and onB sits on the
                // second calendar, which is not shown at first.
                DateTime wednesday = new DateTime(2031, 3, 5);
                Guid first = Scheduling.Calendar("Sched A", BookingLevels.AllowMany);
                Guid second = Scheduling.Calendar("Sched B", BookingLevels.AllowMany);
                Guid patient = Scheduling.Insert(typeof(Person), "FirstName", "Ida", "LastName", "Jay");
                Guid onA = Scheduling.Appointment(first, patient, wednesday.AddHours(9), 30);
                Guid onAFriday = Scheduling.Appointment(first, patient, wednesday.AddDays(2).AddHours(9), 30);
                Guid onB = Scheduling.Appointment(second, patient, wednesday.AddHours(10), 30);

                // Opens the one-day view of the first calendar on that Wednesday.
                PrmFormBrowser form = MainMenu.OpenSchedule(new MainMenu(), new[] { first }, wednesday, ScheduleViewType.OneDay);
                try
                {
                    WebView page = form.WebBrowser.axWebBrowser;
                    var script = new PageScript(page);
                    // The page is initialised by hand after the recorder is attached, so the first
                    // draw's trigger is caught.
                    Scheduling.Run(page, "cyviRix.Schedule.init(document.body)");
                    SchedulerToolStrip toolbar = form.ToolStripContainer.TopToolStripPanel.Controls.OfType<SchedulerToolStrip>().Single();

                    // One calendar on one day gives a single trigger, answered with the only
                    // appointment calendar A has that Wednesday. Its last field, 3 here, changes
                    // with the day shown: 4 for Thursday and 5 for Friday below.
                    Assert.Equal(new[] { first + ";" + wednesday.ToString("d") + ";3" }, script.Take());
                    Assert.Equal(new[] { onA.ToString() }, script.AppointmentsAnswered());
                    Assert.Contains(wednesday.ToString("ddd MM/dd/yyyy"), page.Body.innerHTML);
                    Assert.Equal("Show 24 Hours View", ((DomElement)page.Body.children.item("scheduleHeader", null)).Element.SelectSingleNode(".//img[@id='calHrsImg']").GetAttributeValue("alt", ""));

                    toolbar.WorkWeekViewButton.PerformClick();
                    // The work week asks for five days, and its answers hold both of calendar A's
                    // appointments that week, Wednesday's before Friday's.
                    Assert.Equal(5, script.Take().Length);
                    Assert.Equal(new[] { onA.ToString(), onAFriday.ToString() }, script.AppointmentsAnswered());

                    toolbar.WeekViewButton.PerformClick();
                    // The full week asks for seven days.
                    Assert.Equal(7, script.Take().Length);

                    toolbar.OneDayViewButton.PerformClick();
                    // Switching back to one day redraws, so those triggers are dropped before the
                    // day steps are checked.
                    script.Take();
                    toolbar.NextDayButton.PerformClick();
                    Assert.Equal(new[] { first + ";" + wednesday.AddDays(1).ToString("d") + ";4" }, script.Take());
                    toolbar.PreviousDayButton.PerformClick();
                    Assert.Equal(new[] { first + ";" + wednesday.ToString("d") + ";3" }, script.Take());
                    // Answers from the stepping are discarded so the next check sees Friday's
                    // alone.
                    script.AppointmentsAnswered();
                    // Setting the date box alone moves the view; no button is clicked.
                    toolbar.FindDateBox.FindDateBox.Value = wednesday.AddDays(2);
                    Assert.Equal(new[] { first + ";" + wednesday.AddDays(2).ToString("d") + ";5" }, script.Take());
                    Assert.Equal(new[] { onAFriday.ToString() }, script.AppointmentsAnswered());

                    // Toggling the 24-hour view redraws the single day, giving exactly one
                    // trigger.
                    Scheduling.Run(page, "cyviRix.Schedule.Toggle24HrView()");
                    Assert.Equal(true, Scheduling.Run(page, "cyviRix.Schedule.Display24HoursView"));
                    Assert.Single(script.Take());
                    // This check needs FormSwitchName set: with it null, "Sched A" is looked for
                    // in an empty string and the assertion fails.
                    Assert.Contains("Sched A", form.FormSwitchName == null ? "" : form.Text);

                    // With both calendars chosen, each gets a trigger, first then second, and the
                    // last field reads 0 and 1 instead of a day value.
                    toolbar.FindCalendar.FindTextControl.Choose(new[] { first, second });
                    Assert.Equal(new[] { first + ";" + wednesday.AddDays(2).ToString("d") + ";0", second + ";" + wednesday.AddDays(2).ToString("d") + ";1" }, script.Take());
                    script.AppointmentsAnswered();
                    // Back on Wednesday, the answers hold onA from calendar A and onB from
                    // calendar B.
                    toolbar.FindDateBox.FindDateBox.Value = wednesday;
                    script.Take();
                    Assert.Equal(new[] { onA.ToString(), onB.ToString() }, script.AppointmentsAnswered());

                    // An update notice for calendar A dated a month away leaves the shown day
                    // alone, so no trigger follows.
                    PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), first, wednesday.AddDays(30));
                    Assert.Empty(script.Take());
                    // A notice dated on the shown Wednesday at 15:00 redraws it, giving two
                    // triggers, one for each of the two calendars shown.
                    PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(ListCalendar), first, wednesday.AddHours(15));
                    Assert.Equal(2, script.Take().Length);

                    // Files already in the print folder are noted so the single new file the print
                    // writes can be picked out; when the folder does not exist yet, the list
                    // starts empty.
                    string[] before = Directory.Exists(PrintSink.Folder) ? Directory.GetFiles(PrintSink.Folder) : new string[0];
                    toolbar.PrintScheduleButton.PerformClick();
                    string printed = File.ReadAllText(Directory.GetFiles(PrintSink.Folder).Except(before).Single());
                    Assert.Contains("<H5>", printed);
                    Assert.Contains("<TABLE id=\"scheduleHeader\"", printed);
                    // The printout holds calendar B's name, so the second calendar's column is
                    // printed as well.
                    Assert.Contains("Sched B", printed);
                }
                finally
                {
                    // Disposing in finally keeps a failed assertion from leaving the form open for
                    // later tests in the collection.
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void ScheduleButtonOpensTheUsersScheduleTitledByDateAndCalendarWhoseBoxChoosesTheCalendarsShownAndWhoseStartPageButtonShowsTheDesktops()
        {
            using (var session = new Scheduling())
            using (var desktop = new FormDesktop())
            {
                // Other is made only so the find dialog below can add it; the user's own calendar
                // is Own.
                Guid other = Scheduling.Calendar("Other", BookingLevels.AllowMany);
                Guid calendar = Scheduling.Calendar("Own", BookingLevels.AllowMany);
                PrmApplication.ApplicationContext.CurrentUser.CalendarUid = calendar;
                var strip = new PrmToolStrip();
                // Only the schedule button is put on a bare strip added to the shown desktop, so
                // the click below comes from the desktop.
                strip.Items.Add(ApplicationToolStrip.ScheduleButton(true));
                desktop.Controls.Add(strip);
                desktop.Show();

                strip.Items["menuSchedule"].PerformClick();

                // The click returns nothing, so the schedule form is found among the open forms by
                // its page address.
                PrmFormBrowser schedule = Application.OpenForms.OfType<PrmFormBrowser>().Single(f => f.Url != null && f.Url.LocalPath.EndsWith("Schedule.htm"));
                try
                {
                    Assert.Same(desktop.MainMenu, schedule.MainMenu);
                    // The form's switch name carries the user's calendar uid, so that calendar is
                    // the one opened.
                    Assert.Contains("uid=" + calendar, schedule.FormSwitchName);
                    WebView page = schedule.WebBrowser.axWebBrowser;
                    var script = new PageScript(page);
                    Scheduling.Run(page, "cyviRix.Schedule.init(document.body)");
                    SchedulerToolStrip toolbar = schedule.ToolStripContainer.TopToolStripPanel.Controls.OfType<SchedulerToolStrip>().Single();
                    // The title joins the date box text and the shown calendar's name.
                    Assert.Equal("Schedule - " + toolbar.FindDateBox.Text + " - Own", schedule.Text);
                    Assert.Contains(DateTime.Today.ToString("d"), toolbar.FindDateBox.Text);
                    // The first draw's triggers are dropped so the later check sees only the
                    // change.
                    script.Take();

                    // A click on the calendar box opens the find over the calendars, the one shown picked; the user adds the other.
                    Guid[] preselected = null;
                    // The answer is queued before the click because the dialog is modal and the
                    // session's timer answers it while it is open. It records the preselected
                    // calendars, then selects both and closes with OK.
                    session.Answer(dialog =>
                    {
                        ControlFind find = Ui.Find<ControlFind>(dialog);
                        preselected = find.SelectedRows.Select(r => (Guid)r["CalendarUid"]).ToArray();
                        find.SelectRows(r => (Guid)r["CalendarUid"] == calendar || (Guid)r["CalendarUid"] == other);
                        dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
                    });
                    // OnClick is protected, so it is invoked by reflection to act as a user's
                    // click on the box.
                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toolbar.FindCalendar.FindTextControl, new object[] { EventArgs.Empty });
                    Assert.Equal(new[] { calendar }, preselected);
                    // After OK the schedule asks for both calendars, Other before Own, and the
                    // title lists them in that order.
                    Assert.Equal(new[] { other + ";" + DateTime.Today.ToString("d") + ";0", calendar + ";" + DateTime.Today.ToString("d") + ";1" }, script.Take());
                    Assert.Equal("Schedule - " + toolbar.FindDateBox.Text + " - Other, Own", schedule.Text);

                    // The clipboard icon dropped on itself carries no appointment, and is let go.
                    var drop = new System.Windows.Forms.DragEventArgs(new System.Windows.Forms.DataObject("clipboardicon"), 0, 0, 0, System.Windows.Forms.DragDropEffects.Copy, System.Windows.Forms.DragDropEffects.Copy);
                    // OnDragDrop is protected and called by reflection; no assertion follows, so
                    // the test only needs the drop to complete without an exception.
                    typeof(System.Windows.Forms.ToolStripItem).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toolbar.AppointmentClipboardButton, new object[] { drop });

                    // The start page is hidden first so the button's effect can be seen.
                    desktop.StartPage.Visible = false;
                    toolbar.StartPageButton.PerformClick();
                    Assert.True(desktop.StartPage.Visible);
                }
                finally
                {
                    schedule.Dispose();
                }
            }
        }
    }
}
