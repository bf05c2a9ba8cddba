/*
 * Drives the waiting-list slider's web page through the cyviRix.WaitingList script object and
 * checks each action against the database rows the helpers insert and read. Entry inserts a
 * patient and a waiting-list row, and Slider hosts the control with that list selected. Listed
 * parses the page's overview XML, and MenuItem reaches through reflection into the browser's
 * script bridge for the context menu the page's handler built. The single test's steps must run in
 * order, because each one relies on the rows left by the one before it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using cyviRix.Prm.WebBrowser;
using WebEngine;
using Xunit;

namespace Prm.Client.Tests.Scheduling
{
    /// <summary>The waiting list through cyviRix.WaitingList on the waiting-list slider's page.</summary>
    [Collection("WinForms")]
    public class WaitingListTests
    {
        private static ControlSliderWaitingList Slider(PrmFormBrowser form, Guid waitingList)
        {
            var slider = new ControlSliderWaitingList(form, "<Waiting SelectedWaitingList=\"" + waitingList + "\" />", 60000);
            // Adding the slider to the form ties it to the form, so disposing the form at the end
            // of the test disposes the slider too.
            form.Controls.Add(slider);
            return slider;
        }

        private static Guid Entry(Guid waitingList, Guid calendar, string firstName, string lastName, bool inactive)
        {
            Guid patient = Scheduling.Insert(typeof(Person), "FirstName", firstName, "LastName", lastName);
            // Inactive is stored as given, so a test can insert an entry that must not be listed.
            return Scheduling.Insert(typeof(RelWaitingListWaitingListDetail), "WaitingListUid", waitingList, "PatientUid", patient, "CalendarUid", calendar, "Notes", "any morning", "Inactive", inactive, "CreatedDateTime", DateTime.Now);
        }

        /// <summary>The names of the patients the waiting list shows.</summary>
        private static string[] Listed(WebView page, Guid waitingList)
        {
            var xml = new XmlDocument();
            // The root element must name the selected waiting list, and each child element is one
            // listed entry carrying its FullName.
            xml.LoadXml((string)Scheduling.Run(page, "cyviRix.WaitingList.OverviewXMLString"));
            Assert.Equal(waitingList.ToString(), xml.DocumentElement.GetAttribute("WaitingListUid"));
            return xml.DocumentElement.ChildNodes.Cast<XmlElement>().Select(e => e.GetAttribute("FullName")).ToArray();
        }

        /// <summary>The item of the context menu the page's handler shows last (as the user sees it).</summary>
        private static ToolStripItem MenuItem(PrmWebBrowser browser, string handlerName, string text)
        {
            // The chain runs from the browser's scriptBridge, to its handlers dictionary keyed by
            // handler name, to that handler's m_contextMenu; Single fails if no item, or more than
            // one, has the text.
            object bridge = typeof(PrmWebBrowser).GetField("scriptBridge", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);
            object handler = ((IDictionary)bridge.GetType().GetField("handlers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bridge))[handlerName];
            var menu = (ContextMenuStrip)handler.GetType().GetField("m_contextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            return menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void WaitingListShowsEditsBooksFromAndDeletesItsEntries()
        {
            using (var session = new Scheduling("Schedule"))
            using (var form = new PrmFormBrowser())
            {
                // A fresh list id keeps the rows from other tests out of this list.
                Guid waitingList = Guid.NewGuid();
                Guid calendar = Scheduling.Calendar("Waiting", BookingLevels.AllowMany);
                Guid entry = Entry(waitingList, calendar, "Flo", "Gee", false);
                Guid other = Entry(waitingList, calendar, "Hal", "Ike", false);
                // This inactive third entry is left out of the listing below, which shows only the
                // two active entries.
                Entry(waitingList, calendar, "Done", "Already", true);
                ControlSliderWaitingList slider = Slider(form, waitingList);
                WebView page = slider.WebBrowser.axWebBrowser;

                Assert.Equal(new[] { "Flo Gee", "Hal Ike" }, Listed(page, waitingList));
                // Sorting by CreatedDateTime descending makes the page report a sort direction
                // that is not ascending.
                slider.SortOrderings = new[] { new Neo.Core.PropertyComparer("CreatedDateTime", Neo.Core.SortDirection.Descending) };
                Assert.Equal(false, Scheduling.Run(page, "cyviRix.WaitingListSlider.IsSortDirectionAscending"));

                // The answer is registered before Edit runs because the edit dialog opens during
                // that call.
                session.AnswerEdit<TextBox>("notes", box => box.Text = "mornings only");
                Assert.Equal(true, Scheduling.Run(page, "cyviRix.WaitingList.Edit('" + entry + "')"));
                Assert.Equal("mornings only", Scheduling.Rows(typeof(RelWaitingListWaitingListDetail), "RelWaitingListWaitingListDetailUid = '" + entry + "'")[0]["Notes"]);

                // The menu must be shown for an entry before its items act on that entry.
                Scheduling.Run(page, "cyviRix.WaitingList.ShowContextMenu('" + entry + "', 5, 5)");
                session.AnswerEdit<TextBox>("reason", box => box.Text = "From the waiting list");
                MenuItem(slider.WebBrowser, "WaitingList", "New Appointment").PerformClick();
                // AllAnswered confirms that the appointment dialog actually appeared and took the
                // reason.
                Assert.True(session.AllAnswered);
                Assert.Equal("From the waiting list", Scheduling.Rows(typeof(Appointment), "CalendarUid = '" + calendar + "'")[0]["Reason"]);
                // Booking from the list marks the entry inactive, which is why only Hal Ike is
                // still listed.
                Assert.Equal(true, Scheduling.Rows(typeof(RelWaitingListWaitingListDetail), "RelWaitingListWaitingListDetailUid = '" + entry + "'")[0]["Inactive"]);
                Assert.Equal(new[] { "Hal Ike" }, Listed(page, waitingList));

                Scheduling.Run(page, "cyviRix.WaitingList.ShowContextMenu('" + other + "', 5, 5)");
                // Yes answers the confirmation that Delete raises.
                session.Answer(DialogResult.Yes);
                MenuItem(slider.WebBrowser, "WaitingList", "Delete").PerformClick();
                Assert.True(session.AllAnswered);
                // Delete removes the row outright rather than marking it inactive.
                Assert.Empty(Scheduling.Rows(typeof(RelWaitingListWaitingListDetail), "RelWaitingListWaitingListDetailUid = '" + other + "'"));
                Assert.Empty(Listed(page, waitingList));
            }
        }
    }
}
