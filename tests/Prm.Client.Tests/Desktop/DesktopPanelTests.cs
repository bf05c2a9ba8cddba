/*
 * Tests for the classic desktop's start page. Each test starts a FormDesktop through
 * PrmForm.ReturnStartThreadedForm, picks a panel by its type and runs the panel's page-script
 * statements through its browser's RunScript, as the page itself would. It then checks the HTML
 * that comes back, or waits in Application.OpenForms for the form that a link should open. Context
 * menus are reached by reflection: first the bridge's private "handlers" dictionary, then an
 * ExternalHandler's private "components" container. Every direct read or write of AppServer.Data
 * is made under a lock on it, and every test closes the desktops it started in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.Desktop.Eligibility;
using cyviRix.Prm.Client.UI.Fullnote;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;
using cyviRix.Prm.Client.UI.PrmGeneralForms.Edit;
using cyviRix.Prm.Client.Web.External;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Desktop
{
    /// <summary>
    /// The classic desktop's start page behind the licence check: the panels' pages read through the
    /// script bridge as their script does, and the links they offer.
    /// </summary>
    [Collection("WinForms")]
    public class DesktopPanelTests
    {
        /// <summary>Opens the classic desktop as the debug window does, logged in as "demo".</summary>
        internal static FormDesktop OpenDesktop()
        {
            DesktopData.LogIn();
            var desktop = (FormDesktop)PrmForm.ReturnStartThreadedForm("cyviRix.Prm.Client.UI.Desktop.FormDesktop", null);
            // The panels load once the desktop shows.
            Assert.False(Ui.On(desktop, () => desktop.SettingUp));
            // Callers can read panel pages at once, because the check above fails the test if
            // SettingUp were still true.
            return desktop;
        }

        /// <summary>
        /// Waiting for IsDisposed keeps a later WaitForForm with a matching predicate from
        /// returning this same form while it is still closing. For example, the note for
        /// DesktopData.JaneVisit is opened twice in one test.
        /// </summary>
        internal static void Close(Form form)
        {
            Ui.Close(form);
            Ui.WaitUntil(() => form.IsDisposed);
        }

        /// <summary>
        /// OfType also matches subclasses of T. Single throws if no panel of that kind exists or if
        /// more than one does.
        /// </summary>
        internal static T Panel<T>(FormDesktop desktop) where T : ControlDesktopBrowser
        {
            return desktop.DesktopPanels.OfType<T>().Single();
        }

        /// <summary>The handler registered with the panel's browser under its class name.</summary>
        private static ExternalHandler Handler(ControlDesktopBrowser panel, string name)
        {
            // ObjectForScripting is the object the page's script calls into. Its private
            // "handlers" field maps each script name to its handler.
            object bridge = panel.WebBrowser.axWebBrowser.ObjectForScripting;
            // The field name must match the bridge's private field exactly. If it does not,
            // GetField returns null and this line throws.
            var handlers = (Dictionary<string, object>)bridge.GetType().GetField("handlers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bridge);
            // The key is the name that follows "cyviRix." in a statement. For
            // "cyviRix.ExternalPatient.ShowContextMenu(...)" it is "ExternalPatient". An unknown
            // key throws KeyNotFoundException.
            return (ExternalHandler)handlers[name];
        }

        /// <summary>Runs the page-script statement on the desktop's thread and gives its value.</summary>
        internal static object Run(ControlDesktopBrowser panel, string statement)
        {
            try
            {
                // GetAwaiter().GetResult() blocks until the script's task ends and rethrows its
                // exception itself, not wrapped in an AggregateException as Wait or Result would.
                return Ui.On(panel, () => panel.WebBrowser.axWebBrowser.RunScript(statement).GetAwaiter().GetResult());
            }
            catch (TargetInvocationException ex)
            {
                // Mono's Control.Invoke wraps what the call threw.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                // This line is never reached, because Throw always throws. It only lets the catch
                // block end without returning a value.
                throw;
            }
        }

        /// <summary>Starts the statement on the desktop's thread without waiting (it opens a dialog there).</summary>
        private static void Start(ControlDesktopBrowser panel, string statement)
        {
            // BeginInvoke queues the statement and returns at once. If the statement shows a modal
            // dialog, a blocking Run would not return until that dialog closed, so the test could
            // never reach it.
            panel.BeginInvoke(new MethodInvoker(() =>
            {
                try
                {
                    // Wait wraps any failure in an AggregateException, which the empty catch below
                    // drops. A failed statement then shows only as the expected form never
                    // opening.
                    panel.WebBrowser.axWebBrowser.RunScript(statement).Wait();
                }
                catch (AggregateException)
                {
                }
            }));
        }

        /// <summary>Opens the external patient's context menu as the page's script does and chooses the item (a chosen item closes the menu before it acts).</summary>
        private static void ChooseFromExternalPatientMenu(ControlDesktopBrowser panel, Guid stay, string item)
        {
            // The Guid is inserted by its default string form. The coordinates only position the
            // menu.
            Run(panel, "cyviRix.ExternalPatient.ShowContextMenu('" + stay + "', 5, 5)");
            Ui.On(panel, () =>
            {
                // The handler keeps the menus it shows in its private "components" container,
                // which is read by reflection on the panel's thread.
                var components = (IContainer)typeof(ExternalHandler).GetField("components", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Handler(panel, "ExternalPatient"));
                // Last picks the menu shown just now. A test that calls this helper several times
                // on one panel may leave earlier menus in the same container.
                PrmContextMenu menu = components.Components.OfType<PrmContextMenu>().Last();
                menu.Close();
                // Items is keyed by item name, so item must be the menu item's Name, such as
                // "Discharge" or "New Call".
                menu.Items[item].PerformClick();
            });
        }

        internal static T WaitForForm<T>(Func<T, bool> match) where T : Form
        {
            T form = null;
            // The predicate stores each match in form, so the form found on the successful poll is
            // the one returned. If several open forms match, FirstOrDefault takes the first.
            Ui.WaitUntil(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(match)) != null);
            return form;
        }

        /// <summary>
        /// Each row holds the panel type, the handler's script name, the on-screen statement, the
        /// print statement, and the texts both pages must contain. The document-linking and
        /// cache-monitor rows use "HTML" for both, so the same page is checked twice.
        /// </summary>
        public static IEnumerable<object[]> PanelPages()
        {
            yield return new object[] { typeof(ControlDesktopMessage), "Message", "HTML", "HTMLPrint", new[] { "lab results", "Doe, Jane", "Order gloves", "Urgent" } };
            yield return new object[] { typeof(ControlNote), "Note", "NotesHTML", "NotesHTMLPrint", new[] { "Jane Doe", "Cough", "Rick Roe", "Pending Approval by <b>Demo User</b>" } };
            yield return new object[] { typeof(ControlDesktopVisitFilter), "VisitFilter", "HTML", "HTMLPrint", new[] { "Doe, Jane", "Cough", "Roe, Rick", "Back pain" } };
            yield return new object[] { typeof(ControlDesktopExternalPatient), "ExternalPatient", "HTML", "HTMLPrint", new[] { "Doe, Jane", "Room 12", "Roe, Rick", "Ward B", "General Hospital" } };
            yield return new object[] { typeof(ControlDesktopDocumentLinking), "DocumentLinkingHandler", "HTML", "HTML", new[] { "Faxes", "<td>4</td>", "Scans", "<td>7</td>" } };
            yield return new object[] { typeof(ControlDesktopMeaningfulUse), "MeaningfulUseHandler", "HTMLWithoutTableHeader", "HTMLPrint", new[] { "CPOE for medication orders", "8 &#8260; 10", "Drug formulary checks", "10%" } };
            yield return new object[] { typeof(ControlDesktopCacheMonitor), "CacheMonitorHandler", "HTML", "HTML", new[] { "<td>Cache loaded</td>", "<td>Cache in sync</td>" } };
        }

        [Theory]
        [MemberData(nameof(PanelPages))]
        public void PanelListsItsRowsOnScreenAndInPrint(Type panelType, string handler, string html, string print, string[] expected)
        {
            FormDesktop desktop = OpenDesktop();
            try
            {
                // An exact type match, unlike Panel<T>, so a panel whose class derives from
                // panelType is not picked.
                ControlDesktopBrowser panel = desktop.DesktopPanels.Single(p => p.GetType() == panelType);
                Ui.On(desktop, () =>
                {
                    // Both cache messages are set for every row, but only the cache-monitor row
                    // expects them, as its two table cells.
                    desktop.SetSyncingCache(false, "Cache loaded");
                    desktop.SetSyncingCache(true, "Cache in sync");
                });

                foreach (string statement in new[] { html, print })
                {
                    // For the note row this builds "cyviRix.Note.NotesHTML", then
                    // "cyviRix.Note.NotesHTMLPrint". The result is cast to string, so a non-string
                    // script value fails here.
                    string page = (string)Run(panel, "cyviRix." + handler + "." + statement);
                    Assert.All(expected, text => Assert.Contains(text, page));
                }
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void MessageCentreCountsShowEachCentreAndTheErrorOfOneThatCannotBeCounted()
        {
            FormDesktop desktop = OpenDesktop();
            try
            {
                ControlDesktopBrowser panel = Panel<ControlDesktopMessageCount>(desktop);

                string page = (string)Run(panel, "cyviRix.MessageCount.MessageHTML");

                // The header row: column N in black, column U in red.
                Assert.Contains("<font color='black'>N</font></td><td><font color='red'>U</font>", page);
                // The "My Messages" centre has one count in each column, each in its column's
                // colour.
                Assert.Contains(">My Messages</a></td><td width='25%'><font color='black'>1</font></td><td width='25%'><font color='red'>1</font></td>", page);
                // A centre whose criteria cannot be evaluated takes both count columns with its
                // error in red. The page HTML-encodes the apostrophes, unlike the plain message at
                // 456.
                Assert.Contains("OpenMessageCenter(\"" + DesktopData.BrokenCentre + "\")'>Old Filter</a></td><td colspan=2><font color='red'>Old Filter: Table &#39;ViewMessageFilter&#39; has no column &#39;Retired&#39;.</font>", page);
                // Run returns the value boxed as object. Assert.Equal(2, object) passes only if it
                // comes back as a boxed int, not as another numeric type.
                Assert.Equal(2, Run(panel, "cyviRix.MessageCount.MessageFilterCount"));
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void NoteAndVisitLinksOpenTheNoteComposerOnTheVisit()
        {
            FormDesktop desktop = OpenDesktop();
            try
            {
                // The note panel's link opens the note composer from the visit alone. The patient
                // and appointment are then checked against DesktopData.
                Run(Panel<ControlNote>(desktop), "cyviRix.Note.ViewExistingNote('" + DesktopData.JaneVisit + "')");
                FormFullNote note = WaitForForm<FormFullNote>(f => f.VisitUid == DesktopData.JaneVisit);
                Assert.Equal(new[] { DesktopData.Jane, DesktopData.JaneAppointment }, new[] { note.PatientUid, note.AppointmentUid });
                Close(note);

                ControlDesktopBrowser visits = Panel<ControlDesktopVisitFilter>(desktop);
                Run(visits, "cyviRix.VisitFilter.ViewExistingNote('" + DesktopData.RickVisit + "')");
                note = WaitForForm<FormFullNote>(f => f.VisitUid == DesktopData.RickVisit);
                // DesktopData.RickVisit has no appointment, so the composer's AppointmentUid stays
                // Guid.Empty.
                Assert.Equal(new[] { DesktopData.Rick, Guid.Empty }, new[] { note.PatientUid, note.AppointmentUid });
                Close(note);

                // An appointment's note link finds the appointment's visit.
                Run(visits, "cyviRix.Common.NavigateToNote('" + DesktopData.Jane + "', '" + DesktopData.JaneAppointment + "', 'true')");
                Close(WaitForForm<FormFullNote>(f => f.VisitUid == DesktopData.JaneVisit && f.AppointmentUid == DesktopData.JaneAppointment));
                Run(visits, "cyviRix.Common.NavigateToGroupNote('" + DesktopData.JaneAppointment + "')");
                // A group note is matched by IsGroupNote and the appointment, not by a visit.
                Close(WaitForForm<FormFullNote>(f => f.IsGroupNote && f.AppointmentUid == DesktopData.JaneAppointment));

                // The visit's context menu finds the visit's patient.
                Run(visits, "cyviRix.VisitFilter.ShowContextMenu('" + DesktopData.RickVisit + "', 5, 5)");
                Ui.On(desktop, () =>
                {
                    var components = (IContainer)typeof(ExternalHandler).GetField("components", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Handler(visits, "VisitFilter"));
                    // Single holds here because this handler's menu is shown only once in this
                    // test. The external-patient helper uses Last instead.
                    PrmContextMenu menu = components.Components.OfType<PrmContextMenu>().Single();
                    // A chosen item closes the menu before it acts.
                    menu.Close();
                    menu.Items["One Page Summary"].PerformClick();
                });
                // The summary is matched by its title and by RecordUid, which must be the visit's
                // patient, DesktopData.Rick.
                Close(WaitForForm<cyviRix.Prm.Client.UI.PrmGeneralForms.FormRecordView>(f => f.Text == "One Page Summary" && f.RecordUid == DesktopData.Rick));
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void PatientCheckoutPatientInformationAndDocumentLinksReachTheirScreens()
        {
            FormDesktop desktop = OpenDesktop();
            try
            {
                ControlDesktopBrowser panel = Panel<ControlDesktopMessage>(desktop);

                Run(panel, "cyviRix.Common.NavigateToDemographic('" + DesktopData.Jane + "')");
                // The demographics screen is a PrmFormBrowser that is found by its PatientUid.
                PrmFormBrowser demographics = WaitForForm<PrmFormBrowser>(f => f.PatientUid == DesktopData.Jane);
                Ui.On(demographics, () => demographics.Close());

                // Start is used because the checkout opens from inside the script call, and a
                // blocking Run would wait on it.
                Start(panel, "cyviRix.Common.NavigateToCheckout('" + DesktopData.JaneAppointment + "')");
                FormCheckout checkout = WaitForForm<FormCheckout>(f => f.Text == "Checkout");
                // Another screen in front of the start page; the checkout's way back brings the start page forward.
                Ui.On(desktop, () =>
                {
                    var screen = new Panel { Dock = DockStyle.Fill };
                    desktop.ToolStripContainer.ContentPanel.Controls.Add(screen);
                    screen.BringToFront();
                });
                // The checkout's own BeginInvoke queues NavigateToDesktop on its thread and
                // returns at once. The test then waits for the checkout to dispose itself.
                Ui.On(checkout, () => checkout.BeginInvoke(new MethodInvoker(() => checkout.WebBrowser.axWebBrowser.RunScript("cyviRix.Checkout.NavigateToDesktop()"))));
                Ui.WaitUntil(() => checkout.IsDisposed);
                // Child index 0 is the front of a WinForms control collection. The start page must
                // be back in front of the panel added above.
                Assert.Equal(0, Ui.On(desktop, () => desktop.ToolStripContainer.ContentPanel.Controls.GetChildIndex(desktop.StartPage)));

                Run(panel, "cyviRix.Common.NavigateToPatientInformation('" + DesktopData.Jane + "', '" + DesktopData.JaneAppointment + "')");
                FormClose information = WaitForForm<FormClose>(f => f.Text == "Patient Information");
                // The information form's single PrmWebBrowser must carry the form itself in its
                // Tag.
                Assert.True(Ui.On(information, () => information.Controls.OfType<cyviRix.Prm.WebBrowser.PrmWebBrowser>().Single().Tag == information));
                Close(information);

                // The document-linking panel opens the linking form for the DesktopData.Faxes
                // entry.
                Run(Panel<ControlDesktopDocumentLinking>(desktop), "cyviRix.DocumentLinkingHandler.OpenDocumentLinking('" + DesktopData.Faxes + "')");
                Close(WaitForForm<cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.DocumentLinking.FormDocumentLinking>(f => f.Text == "Document Linking"));
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void ExternalPatientIsEditedAndDischarged()
        {
            FormDesktop desktop = OpenDesktop();
            try
            {
                ControlDesktopBrowser panel = Panel<ControlDesktopExternalPatient>(desktop);

                // Start is used because the editor is a dialog that the script call opens.
                Start(panel, "cyviRix.ExternalPatient.EditExternalPatient('" + DesktopData.RickStay + "')");
                // The editor is recognised by the ControlHospitalRound it hosts, not by its title,
                // which is asserted next.
                FormEdit editor = WaitForForm<FormEdit>(f => f.Controls.OfType<ControlHospitalRound>().Any());
                Ui.On(editor, () =>
                {
                    Assert.Equal("Modify External Patient", editor.Text);
                    // Find with true searches nested controls. Single fails unless exactly one
                    // control is named "textLocation".
                    editor.Controls.Find("textLocation", true).Single().Text = "Ward C";
                    ((Button)editor.AcceptButton).PerformClick();
                });
                Ui.WaitUntil(() => editor.IsDisposed);
                lock (AppServer.Data)
                {
                    // Select returns the matching rows. Indexing [0] throws if the stay's row is
                    // missing.
                    Assert.Equal("Ward C", AppServer.Data.Tables["HospitalRound"].Select("HospitalRoundUid = '" + DesktopData.RickStay + "'")[0]["Location"]);
                }

                ChooseFromExternalPatientMenu(panel, DesktopData.JaneStay, "Discharge");
                lock (AppServer.Data)
                {
                    // A boxed DateTime is compared, so the stored discharge date must be today at
                    // midnight, with no time part.
                    Assert.Equal(DateTime.Today, AppServer.Data.Tables["HospitalRound"].Select("HospitalRoundUid = '" + DesktopData.JaneStay + "'")[0]["DischargeDate"]);
                }
                // The panel is polled until the stay's row shows the date three days back, ending
                // a link, then today's date. Both use the current culture's short date format.
                Ui.WaitUntil(() => ((string)Run(panel, "cyviRix.ExternalPatient.HTML")).Contains(DateTime.Today.AddDays(-3).ToShortDateString() + "</a> " + DateTime.Today.ToShortDateString()));
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void NewCallFromAnExternalPatientOpensANewCallThatItsFirstNoteSaves()
        {
            FormDesktop desktop = OpenDesktop();
            lock (AppServer.Data)
            {
                // The row holds the user, the permission name, an allow flag and a further value
                // of 0, in the table's column order.
                AppServer.Data.Tables["AccessControl"].Rows.Add(DesktopData.User, "AddMessage", true, 0);
            }
            // The user's rights are reloaded from the data so that the added row takes effect
            // before the menu is used.
            PrmApplication.ApplicationContext.LoadAccessControl(DesktopData.User);
            try
            {
                ControlDesktopBrowser panel = Panel<ControlDesktopExternalPatient>(desktop);
                ChooseFromExternalPatientMenu(panel, DesktopData.JaneStay, "New Call");
                var form = WaitForForm<cyviRix.Prm.Client.UI.Messaging.FormMessage>(f => f.Message.MessageTypeUid == SystemGuid.TCMessageType);
                // The note button is clicked through BeginInvoke so that whatever it opens does
                // not block this wait. Saving the note is left to MessageFormTests.SaveNote.
                Ui.On(form, () => form.BeginInvoke(new MethodInvoker(() => ((Button)form.ControlMessageNotes.Controls["buttonNote"]).PerformClick())));
                Messaging.MessageFormTests.SaveNote(form, "Call Jane back");
                lock (AppServer.Data)
                {
                    // Single asserts that exactly one message and exactly one note were saved
                    // under the new message's uid.
                    Assert.Equal(SystemGuid.TCMessageType, AppServer.Data.Tables["Message"].Select("MessageUid = '" + form.Message.MessageUid + "'").Single()["MessageTypeUid"]);
                    Assert.Equal("Call Jane back", AppServer.Data.Tables["MessageNote"].Select("MessageUid = '" + form.Message.MessageUid + "'").Single()["Note"]);
                }
                Close(form);
            }
            finally
            {
                lock (AppServer.Data)
                {
                    // Deleting a row still in the Added state removes it from the table.
                    // AcceptChanges then commits the table.
                    AppServer.Data.Tables["AccessControl"].Select("Permission = 'AddMessage'")[0].Delete();
                    AppServer.Data.AcceptChanges();
                }
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void StartPageMenuItemAndToolbarButtonBringTheStartPageForward()
        {
            FormDesktop desktop = OpenDesktop();
            try
            {
                // The two ways to reach the start page: the main menu item, and the toolbar button
                // with the same name.
                foreach (Action click in new Action[]
                {
                    // As Checkout's NavigateToDesktop does.
                    () => desktop.MainMenu.ClickMenu(cyviRix.Prm.Client.UI.ApplicationToolStrip.StartPageButton(false).Name),
                    () => ((ToolStrip)desktop.ToolStripContainer.TopToolStripPanel.Controls["toolStripDesktop"]).Items[cyviRix.Prm.Client.UI.ApplicationToolStrip.StartPageButton(false).Name].PerformClick()
                })
                {
                    Ui.On(desktop, () =>
                    {
                        // A full-size panel pushed to the front stands in for another screen
                        // covering the start page.
                        var cover = new Panel { Dock = DockStyle.Fill };
                        desktop.ToolStripContainer.ContentPanel.Controls.Add(cover);
                        cover.BringToFront();
                        click();
                        // After the click, the start page must be at child index 0, in front of
                        // the cover.
                        Assert.Equal(0, desktop.ToolStripContainer.ContentPanel.Controls.GetChildIndex(desktop.StartPage));
                        // The cover is disposed so that the second pass starts with the start page
                        // uncovered again.
                        cover.Dispose();
                    });
                }
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void RightsInTheDataDecideWhetherPatientInformationNewVisitAndSuperbillOpen()
        {
            FormDesktop desktop = OpenDesktop();
            try
            {
                ControlDesktopBrowser panel = Panel<ControlDesktopExternalPatient>(desktop);
                // The count adds up the open superbills and the note composers placed at
                // DesktopData.RickStay. Forms are not closed between clicks, so the count grows.
                Func<string, int> click = item =>
                {
                    ChooseFromExternalPatientMenu(panel, DesktopData.RickStay, item);
                    return Ui.On(desktop, () => Application.OpenForms.OfType<FormSuperbill>().Count() + Application.OpenForms.OfType<FormFullNote>().Count(f => f.LocationUid == DesktopData.RickStay));
                };

                // Without the AddVisit and ViewSuperbill rights, neither item opens anything.
                Assert.Equal(0, click("New Visit"));
                Assert.Equal(0, click("New Superbill"));
                lock (AppServer.Data)
                {
                    // Turning off the demographics right must stop the patient information link
                    // below from opening its form.
                    AppServer.Data.Tables["AccessControl"].Select("Permission = 'demographics'")[0]["Allow"] = false;
                }
                PrmApplication.ApplicationContext.LoadAccessControl(DesktopData.User);
                // Guid.Empty stands for "no appointment" here.
                Run(panel, "cyviRix.Common.NavigateToPatientInformation('" + DesktopData.Rick + "', '" + Guid.Empty + "')");
                Assert.Empty(Ui.On(desktop, () => Application.OpenForms.OfType<FormClose>().Where(f => f.Text == "Patient Information").ToList()));

                lock (AppServer.Data)
                {
                    AppServer.Data.Tables["AccessControl"].Rows.Add(DesktopData.User, "AddVisit", true, 0);
                    AppServer.Data.Tables["AccessControl"].Rows.Add(DesktopData.User, "ViewSuperbill", true, 3);
                }
                PrmApplication.ApplicationContext.LoadAccessControl(DesktopData.User);

                // With the rights added, "New Visit" opens one note composer, giving 1. "New
                // Superbill" then adds a superbill while the composer stays open, giving 0 + 1 + 1
                // = 2.
                Assert.Equal(1, click("New Visit"));
                Assert.Equal(2, click("New Superbill"));
                Form superbill = Ui.On(desktop, () => Application.OpenForms.OfType<FormSuperbill>().Single());
                // The superbill must be tied to the stay that the menu was opened for.
                Assert.Equal(DesktopData.RickStay, ((FormSuperbill)superbill).HospitalRound.HospitalRoundUid);
                Close(superbill);
                Close(Ui.On(desktop, () => Application.OpenForms.OfType<FormFullNote>().Single()));
            }
            finally
            {
                lock (AppServer.Data)
                {
                    // The added rights are removed and the demographics right is turned back on
                    // before AcceptChanges, so the table is left as it was found.
                    foreach (DataRow row in AppServer.Data.Tables["AccessControl"].Select("Permission IN ('AddVisit', 'ViewSuperbill')"))
                    {
                        row.Delete();
                    }
                    AppServer.Data.Tables["AccessControl"].Select("Permission = 'demographics'")[0]["Allow"] = true;
                    AppServer.Data.AcceptChanges();
                }
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void EligibilityRefreshesThePanelOnlyWhenTheCheckIsMade()
        {
            FormDesktop desktop = OpenDesktop();
            Guid visit = Guid.NewGuid();
            try
            {
                ControlDesktopBrowser panel = Panel<ControlDesktopVisitFilter>(desktop);
                lock (AppServer.Data)
                {
                    // A visit for today under the logged-in user, given as column and value pairs.
                    // Its patient text is what the panel is later searched for.
                    DesktopData.Row(AppServer.Data, "ViewVisitFilter", "VisitUid", visit, "VisitDate", DateTime.Today, "ProviderUid", DesktopData.User,
                        "Patient", "Poe, Ed", "PatientUid", Guid.NewGuid(), "Reason", "Eligibility");
                }

                // Cancel runs first. Because the visit is not shown before the Check pass either,
                // the Cancel pass must not have refreshed the panel.
                foreach (string button in new[] { "Cancel", "Check" })
                {
                    // Each pass opens eligibility for a new random Guid and waits until that form
                    // is visible.
                    Start(panel, "cyviRix.Common.OpenEligibility('" + Guid.NewGuid() + "')");
                    FormEligibility eligibility = WaitForForm<FormEligibility>(f => f.Visible);
                    Assert.DoesNotContain("Poe, Ed", (string)Run(panel, "cyviRix.VisitFilter.HTML"));
                    Ui.On(eligibility, () => ((Button)eligibility.Controls.Find("button" + button, true).Single()).PerformClick());
                    Ui.WaitUntil(() => eligibility.IsDisposed);
                }
                // Only after Check has closed the form does the panel reload and list the added
                // visit.
                Assert.Contains("Poe, Ed", (string)Run(panel, "cyviRix.VisitFilter.HTML"));
            }
            finally
            {
                lock (AppServer.Data)
                {
                    // The visit row is removed even if an assertion failed.
                    AppServer.Data.Tables["ViewVisitFilter"].Select("VisitUid = '" + visit + "'")[0].Delete();
                    AppServer.Data.AcceptChanges();
                }
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void PanelsTellWhileSettingUpWhenNothingIsLoadedAndWhenNothingMatches()
        {
            // The names must follow the order of DesktopPanels, because each page is run on the
            // panel at its own index in this array.
            var pages = new[] { "Message.HTML", "MessageCount.MessageHTML", "Note.NotesHTML", "VisitFilter.HTML", "ExternalPatient.HTML" };
            // This desktop is never shown, so it stays in its setting-up state. Its script is run
            // directly on the test's thread with .Result.
            using (var settingUp = new FormDesktop())
            {
                Assert.All(pages, page => Assert.Contains("<b>Setting Up</b>", (string)settingUp.DesktopPanels[Array.IndexOf(pages, page)].WebBrowser.axWebBrowser.RunScript("cyviRix." + page).Result));
            }

            FormDesktop desktop = OpenDesktop();
            try
            {
                ControlDesktopMessage messages = Panel<ControlDesktopMessage>(desktop);

                // A message centre whose criteria the data cannot answer, then one without messages.
                Ui.On(desktop, () =>
                {
                    // Choosing a centre takes effect only through the explicit RefreshDisplay that
                    // follows.
                    messages.SelectedMessageFilterId = DesktopData.BrokenCentre;
                    messages.RefreshDisplay(IDesktopControl_RefreshReasons.ExplicitRefresh);
                });
                // On the message panel the error text comes back plain, prefixed with "Exception
                // while loading messages: ".
                Assert.Equal("Exception while loading messages: Old Filter: Table 'ViewMessageFilter' has no column 'Retired'.", Run(messages, "cyviRix.Message.HTML"));
                Guid empty = Guid.NewGuid();
                lock (AppServer.Data)
                {
                    // A new centre for another, random user. Its criteria are expected to match no
                    // message, so the panel shows its empty-result text.
                    DesktopData.Row(AppServer.Data, "MessageFilter", "MessageFilterUid", empty, "UserUid", Guid.NewGuid(), "Name", "Criticals", "Criteria", "RecipientUid = {0} AND Result = 'Critical'");
                }
                Ui.On(desktop, () =>
                {
                    messages.SelectedMessageFilterId = empty;
                    messages.RefreshDisplay(IDesktopControl_RefreshReasons.ExplicitRefresh);
                });
                // The print page gives the same empty-result text as the screen page.
                Assert.Equal("No messages match the selected criteria", Run(messages, "cyviRix.Message.HTMLPrint"));
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }

            // Without a database (as the debug start opens it) nothing is loaded.
            var store = cyviRix.Framework.NeoWrapper.ObjectContextFactory.DataStore;
            // The data store is cleared so that the next desktop loads nothing. It is restored in
            // the finally block below.
            cyviRix.Framework.NeoWrapper.ObjectContextFactory.DataStore = null;
            try
            {
                // Started directly rather than through OpenDesktop, so there is no log-in and no
                // SettingUp check.
                desktop = (FormDesktop)PrmForm.ReturnStartThreadedForm("cyviRix.Prm.Client.UI.Desktop.FormDesktop", null);
                Assert.Equal("Messages not loaded", Run(Panel<ControlDesktopMessage>(desktop), "cyviRix.Message.HTML"));
                Assert.Equal("External Patients not loaded", Run(Panel<ControlDesktopExternalPatient>(desktop), "cyviRix.ExternalPatient.HTML"));
            }
            finally
            {
                cyviRix.Framework.NeoWrapper.ObjectContextFactory.DataStore = store;
                Ui.CloseThreaded(desktop);
            }
        }
    }
}
