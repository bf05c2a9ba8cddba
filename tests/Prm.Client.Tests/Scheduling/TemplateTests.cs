/*
 * Edits calendar template data through two editor pages, each hosted in a FormEdit: a calendar's
 * month grid of template assignments and a template's days and slots. Each test puts rows into the
 * test server's tables through a Scheduling session and runs the page's script functions. The edit
 * dialogs those calls open are answered by session.AnswerEdit, queued beforehand. Context menu
 * items are reached by reflection into the browser's script bridge. Results are read back through
 * the form's object context, which shows edits before closing, or from the server's rows, which
 * the last test finds changed only after OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar;
using cyviRix.Prm.Client.UI.Scheduler;
using cyviRix.Prm.WebBrowser;
using WebEngine;
using Xunit;

namespace Prm.Client.Tests.Scheduling
{
    /// <summary>Calendar templates: the month grid of a calendar's assignments and a template's days and slots, through their pages' handlers.</summary>
    [Collection("WinForms")]
    public class TemplateTests
    {
        /// <summary>
        /// Dates in these tests count from 1 April 2031, so April.AddDays(14) is 15 April.
        /// </summary>
        private static readonly DateTime April = new DateTime(2031, 4, 1);

        /// <summary>The item of the context menu the page's handler shows last.</summary>
        private static ToolStripItem MenuItem(PrmWebBrowser browser, string handlerName, string itemName)
        {
            // Walks private fields: the browser's script bridge, its handlers keyed by name, then
            // that handler's context menu. The item is then picked by name. GetField gives null
            // for a missing field, and the GetValue after it then throws.
            object bridge = typeof(PrmWebBrowser).GetField("scriptBridge", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);
            object handler = ((IDictionary)bridge.GetType().GetField("handlers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bridge))[handlerName];
            var menu = (ContextMenuStrip)handler.GetType().GetField("_contextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            return menu.Items.Cast<ToolStripItem>().Single(i => i.Name == itemName);
        }

        private static string TemplateOn(PrmDOForm form, Guid calendar, DateTime day)
        {
            // Asks the calendar's utilities which template applies on that day, through the form's
            // object context so unsaved edits count; a day with no template gives null.
            ListCalendarTemplateHead head = new ListCalendarFactory(form.ObjectContext).FindObject(calendar).CalendarUtilities.GetCalendarTemplate(day);
            return head == null ? null : head.Name;
        }

        [Fact]
        public void MonthGridShowsAssignmentsAndDaysAreHiddenShownAndAssigned()
        {
            using (var session = new Scheduling())
            {
                Guid calendar = Scheduling.Calendar("Templated", BookingLevels.AllowMany);
                // Only Mornings is assigned, from 1 April; Evenings exists so it can be picked in
                // the assignment dialog later.
                Guid mornings = Scheduling.Insert(typeof(ListCalendarTemplateHead), "Name", "Mornings", "Notes", "AM only", "Color", "#ffcc00", "NumDays", (short)7, "DisplayInterval", (short)15);
                Scheduling.Insert(typeof(ListCalendarTemplateHead), "Name", "Evenings", "Color", "#0000ff", "NumDays", (short)7, "DisplayInterval", (short)15);
                Scheduling.Insert(typeof(RelCalendarCalendarTemplateHead), "CalendarUid", calendar, "CalendarTemplateHeadUid", mornings, "StartDate", April, "ZIndex", 1);
                var control = new ControlCalendarEdit { CalendarUid = calendar };
                using (var form = new FormEdit("Calendar", Guid.Empty, control))
                {
                    form.Show();
                    WebView page = control.WebBrowser.axWebBrowser;
                    Scheduling.Run(page, "cyviRix.CalendarTemplateAssignment.init(document.body)");
                    // Sets the toolbar's starting date to 10 April, April plus 9 days, before the
                    // grid's markup is checked.
                    form.ToolStripContainer.TopToolStripPanel.Controls.OfType<CalendarTemplateToolBar>().Single().FindStartingDate.Value = April.AddDays(9);

                    Assert.Contains("Mornings: AM only", page.Body.innerHTML);
                    Assert.DoesNotContain("height=\"20px\"></TR>", page.Body.innerHTML);
                    // Spaces after commas are removed so the check holds however the page spaces
                    // the call's arguments.
                    Assert.Contains("cyviRix.CalendarTemplateAssignment.ClickDay(2031,4,15", page.Body.innerHTML.Replace(", ", ","));

                    // Clicking 15 April makes that day the target of the context menu item picked
                    // next.
                    Scheduling.Run(page, "cyviRix.CalendarTemplateAssignment.ClickDay(2031, 4, 15, 5, 5)");
                    MenuItem(control.WebBrowser, "CalendarTemplateAssignment", "cmHideTemplateAssignmentDay").PerformClick();
                    // Hiding removes the template from 15 April only. 16 April still has Mornings,
                    // and the control is marked modified.
                    Assert.Null(TemplateOn(form, calendar, April.AddDays(14)));
                    Assert.Equal("Mornings", TemplateOn(form, calendar, April.AddDays(15)));
                    Assert.True(control.Modified);

                    Scheduling.Run(page, "cyviRix.CalendarTemplateAssignment.ClickDay(2031, 4, 15, 5, 5)");
                    MenuItem(control.WebBrowser, "CalendarTemplateAssignment", "cmShowTemplateAssignmentDay").PerformClick();
                    // Showing the day again restores Mornings on 15 April.
                    Assert.Equal("Mornings", TemplateOn(form, calendar, April.AddDays(14)));

                    Scheduling.Run(page, "cyviRix.CalendarTemplateAssignment.ClickDay(2031, 4, 20, 5, 5)");
                    // This is queued before the menu click opens the dialog: the session's timer
                    // picks Evenings in the template box and closes with OK.
                    session.AnswerEdit<ComboBox>("template", box => box.SelectedItem = box.Items.Cast<ListCalendarTemplateHead>().Single(h => h.Name == "Evenings"));
                    MenuItem(control.WebBrowser, "CalendarTemplateAssignment", "cmNewTemplateAssignment").PerformClick();
                    Assert.True(session.AllAnswered);
                    // The new assignment starts on 20 April. 19 April keeps Mornings and 20 April
                    // now has Evenings, which the grid also shows.
                    Assert.Equal("Mornings", TemplateOn(form, calendar, April.AddDays(18)));
                    Assert.Equal("Evenings", TemplateOn(form, calendar, April.AddDays(19)));
                    Assert.Contains("Evenings", page.Body.innerHTML);
                }
            }
        }

        [Fact]
        public void TemplateDaysAreDrawnAndSlotsAddedAndEdited()
        {
            using (var session = new Scheduling())
            {
                Guid type = Scheduling.Insert(typeof(ListAppointmentType), "Name", "Physio " + Guid.NewGuid());
                // StartTime 480 and EndTime 720 are minutes from midnight, 8:00 to 12:00, with
                // slots 20 minutes long.
                Guid head = Scheduling.Insert(typeof(ListCalendarTemplateHead), "Name", "Three days", "NumDays", (short)3, "StartTime", (short)480, "EndTime", (short)720, "DisplayInterval", (short)20);
                var control = new ControlCalendarTemplate { CalendarTemplateHeadUid = head };
                using (var form = new FormEdit("Template", Guid.Empty, control))
                {
                    form.Show();
                    WebView page = control.WebBrowser.axWebBrowser;
                    var clicks = new List<string>();
                    // Every click the page makes is kept as id=value, to check what init tells the
                    // handler.
                    page.ElementClicked += element => clicks.Add(element.Element.Id + "=" + element.value);
                    Scheduling.Run(page, "cyviRix.CalendarTemplateSlots.init(document.body)");

                    Assert.Contains("hiddenSetCalendarTemplate=" + head, clicks);
                    // The page reports the template's hours: 480 / 60 = 8 and 720 / 60 = 12.
                    Assert.Contains("hiddenSetCalendarAttribute=8;12", clicks);
                    // There is one trigger per template day, numbered 1 to 3 for NumDays 3;
                    // Substring(17) cuts off the hiddenXmlTrigger= prefix.
                    Assert.Equal(new[] { "1", "2", "3" }, clicks.Where(c => c.StartsWith("hiddenXmlTrigger=")).Select(c => c.Substring(17)));
                    Assert.Contains("EditDayDetail(3)", page.Body.innerHTML);

                    session.AnswerEdit<ComboBox>("appointmentType", box => box.SelectedItem = box.Items.Cast<ListAppointmentType>().Single(t => t.AppointmentTypeUid == type));
                    // Configuring the empty slot at 9:00 on day 2 opens the slot dialog answered
                    // above.
                    Scheduling.Run(page, "cyviRix.CalendarTemplateSlots.ConfigureCalendarTemplateEmptySlot('2031-04-02 09:00', 2)");
                    Assert.True(session.AllAnswered);
                    ListCalendarTemplateDaySlot slot = new ListCalendarTemplateDaySlotFactory(form.ObjectContext).FindFirst("AppointmentTypeUid = {0}", type);
                    // 9:00 is 540 minutes, and the slot ends one display interval later, 540 + 20
                    // = 560, on template day 2.
                    Assert.Equal((short)540, slot.StartTime);
                    Assert.Equal((short)560, slot.EndTime);
                    Assert.Equal((short)2, slot.CalendarTemplateDay.TemplateDay);
                    // The OK button is enabled, so the new slot counts as a pending change of the
                    // form.
                    Assert.True(form.AcceptButton is PrmButton && ((Button)form.AcceptButton).Enabled);

                    // Editing the slot sets its end to 600, which is 10:00, and the object context
                    // then holds that value.
                    session.AnswerEdit<NumericUpDown>("endTime", box => box.Value = 600);
                    Scheduling.Run(page, "cyviRix.CalendarTemplateSlots.ConfigureCalendarTemplateAppointmentSlot('" + slot.CalendarTemplateDaySlotUid + "')");
                    Assert.True(session.AllAnswered);
                    Assert.Equal((short)600, new ListCalendarTemplateDaySlotFactory(form.ObjectContext).FindObject(slot.CalendarTemplateDaySlotUid).EndTime);
                }
            }
        }

        /// <summary>Shows the editor, makes the change on its page, and closes it with OK or Cancel.</summary>
        private static void EditAndClose(FormEdit form, bool ok, Action change)
        {
            // The using disposes the form even when the change throws.
            using (form)
            {
                form.Show();
                // The change runs while the form is shown, so the session's timer takes the queued
                // dialog answers during it.
                change();
                ((Button)(ok ? form.AcceptButton : form.CancelButton)).PerformClick();
                form.Close();
            }
        }

        [Fact]
        public void AssignmentsAndSlotsReachTheDatabaseOnOkAndNotOnCancel()
        {
            using (var session = new Scheduling())
            {
                // The type and template get unique names and are shared by both rounds.
                Guid type = Scheduling.Insert(typeof(ListAppointmentType), "Name", "Dressing " + Guid.NewGuid());
                Guid head = Scheduling.Insert(typeof(ListCalendarTemplateHead), "Name", "Week " + Guid.NewGuid(), "NumDays", (short)7, "StartTime", (short)480, "EndTime", (short)720, "DisplayInterval", (short)20);
                // Cancel runs first: had it saved anything, the OK round would find two slot rows
                // instead of one.
                foreach (bool ok in new[] { false, true })
                {
                    // Each round gets a new calendar, so its assignment rows are counted apart
                    // from the other round's.
                    Guid calendar = Scheduling.Calendar("Saved on OK: " + ok, BookingLevels.AllowMany);
                    var calendarEdit = new ControlCalendarEdit { CalendarUid = calendar };
                    EditAndClose(new FormEdit("Calendar", Guid.Empty, calendarEdit), ok, () =>
                    {
                        Scheduling.Run(calendarEdit.WebBrowser.axWebBrowser, "cyviRix.CalendarTemplateAssignment.init(document.body)");
                        Scheduling.Run(calendarEdit.WebBrowser.axWebBrowser, "cyviRix.CalendarTemplateAssignment.ClickDay(2031, 4, 20, 5, 5)");
                        session.AnswerEdit<ComboBox>("template", box => box.SelectedItem = box.Items.Cast<ListCalendarTemplateHead>().Single(h => h.CalendarTemplateHeadUid == head));
                        MenuItem(calendarEdit.WebBrowser, "CalendarTemplateAssignment", "cmNewTemplateAssignment").PerformClick();
                    });
                    var templateEdit = new ControlCalendarTemplate { CalendarTemplateHeadUid = head };
                    EditAndClose(new FormEdit("Template", Guid.Empty, templateEdit), ok, () =>
                    {
                        Scheduling.Run(templateEdit.WebBrowser.axWebBrowser, "cyviRix.CalendarTemplateSlots.init(document.body)");
                        session.AnswerEdit<ComboBox>("appointmentType", box => box.SelectedItem = box.Items.Cast<ListAppointmentType>().Single(t => t.AppointmentTypeUid == type));
                        Scheduling.Run(templateEdit.WebBrowser.axWebBrowser, "cyviRix.CalendarTemplateSlots.ConfigureCalendarTemplateEmptySlot('2031-04-02 09:00', 2)");
                    });
                    // The dialogs open and are answered in both rounds; only the closing button
                    // differs.
                    Assert.True(session.AllAnswered);

                    DataRow[] assigned = Scheduling.Rows(typeof(RelCalendarCalendarTemplateHead), "CalendarUid = '" + calendar + "'");
                    // The server's rows change only on OK: one assignment starting 20 April, and
                    // one slot of the type starting at 540.
                    Assert.Equal(ok ? new object[] { new DateTime(2031, 4, 20) } : new object[0], assigned.Select(r => r["StartDate"]));
                    Assert.Equal(ok ? 1 : 0, Scheduling.Rows(typeof(ListCalendarTemplateDaySlot), "AppointmentTypeUid = '" + type + "' AND StartTime = 540").Length);
                }
            }
        }
    }
}
