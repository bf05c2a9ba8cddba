/*
 * Checks the message window and the message centre. Each test logs a new user in with chosen
 * permissions and writes rows straight into the shared data tables. The forms are started by type
 * name as other screens start them. Notes, recipient history and thread are read through each
 * page's script. Adding or editing a note drives the modal note editor and checks the stored rows.
 * Every form access goes through that form's thread, and each form is closed and waited on before
 * the test ends.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Framework.Security;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Messaging;
using cyviRix.Prm.WebBrowser;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Messaging
{
    /// <summary>
    /// Behind the licence check: a message opened by the form's name with its uid, as the desktop's
    /// message list opens it; its notes, recipient history and thread through the pages' script
    /// bridge; the message centre opened by name as the counts panel opens it.
    /// </summary>
    [Collection("WinForms")]
    public class MessageFormTests
    {
        /// <summary>
        /// A fixed base time; created and assignment dates are offsets from it, so expected
        /// orderings stay the same on every run.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 9, 0, 0);

        /// <summary>Logs a new user in up to the licence check, with the extra permissions; gives the user.</summary>
        private static Guid LogIn(params string[] permissions)
        {
            // Configuration is restored first so state left by an earlier test does not carry
            // over.
            ProgramConfiguration.Restore();
            // A fresh login name per call gives each test its own user and permission rows.
            string login = "msg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Guid person = StandInServer.AddUser(login, "pw");
            lock (StandInServer.Data)
            {
                foreach (string permission in permissions)
                {
                    // One access row is added per requested permission, under the data lock.
                    StandInServer.Data.Tables["AccessControl"].Rows.Add(person, permission, true, 1);
                }
            }
            StandInServer.Connect(login, "pw");
            PrmApplication.RuntimeContext.SetUser(person, false, Guid.Empty, Guid.Empty, Guid.Empty, login, false);
            // Access control is loaded after the user is set, so permission checks see the rows
            // just added.
            PrmApplication.ApplicationContext.LoadAccessControl(person);
            return person;
        }

        /// <summary>Adds a row to the stand-in's table of the entity; gives its key.</summary>
        private static Guid Insert(Type entity, params object[] columnsAndValues)
        {
            lock (StandInServer.Data)
            {
                // Values come in column, value pairs; a column the table lacks is added, typed
                // from the first value given for it.
                DataTable table = StandInServer.Server.Database.EnsureTable(entity);
                DataRow row = table.NewRow();
                string key = (string)table.ExtendedProperties["PrimaryKey"];
                // The key column is read from the table's properties and always gets a new key.
                row[key] = Guid.NewGuid();
                for (int i = 0; i < columnsAndValues.Length; i += 2)
                {
                    string column = (string)columnsAndValues[i];
                    if (!table.Columns.Contains(column))
                    {
                        // The column type comes from the value's runtime type, so a null value
                        // here would throw.
                        table.Columns.Add(column, columnsAndValues[i + 1].GetType());
                    }
                    row[column] = columnsAndValues[i + 1];
                }
                table.Rows.Add(row);
                // Changes are accepted so the new row is stored as unchanged data rather than a
                // pending insert.
                table.AcceptChanges();
                return (Guid)row[key];
            }
        }

        /// <summary>
        /// Each message gets its own message type row. Its detail is the header plus " body", a
        /// text the thread test searches for. Extra column pairs are appended after the defaults.
        /// </summary>
        private static Guid AddMessage(string header, params object[] columnsAndValues)
        {
            Guid type = Insert(typeof(ListMessageType));
            return Insert(typeof(cyviRix.Prm.BusinessObject.Message), new object[] { "MessageTypeUid", type, "Header", header, "CreatedDateTime", Day, "Detail", header + " body" }.Concat(columnsAndValues).ToArray());
        }

        /// <summary>Opens the message as the desktop's message list does: the form by its name with the uid.</summary>
        private static FormMessage Open(Guid message)
        {
            // The form is started by its full type name with the message key, then found among
            // open forms by that key.
            PrmForm.StartThreadedForm("cyviRix.Prm.Client.UI.Messaging.FormMessage", message);
            return WaitForForm<FormMessage>(f => f.Message.MessageUid == message);
        }

        private static T WaitForForm<T>(Func<T, bool> match) where T : Form
        {
            T form = null;
            // The match is assigned inside the polled condition, so the form found is the one
            // returned.
            Ui.WaitUntil(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(match)) != null);
            return form;
        }

        private static void Close(Form form)
        {
            Ui.Close(form);
            // Waiting until disposed keeps a closing form from being found by a later search.
            Ui.WaitUntil(() => form.IsDisposed);
        }

        /// <summary>Runs a page-script statement in the browser, on the form's thread.</summary>
        private static object Script(Form form, PrmWebBrowser browser, string statement)
        {
            // The script call is asynchronous; its result is awaited on the form's thread and
            // returned.
            return Ui.On(form, () => browser.axWebBrowser.RunScript(statement).GetAwaiter().GetResult());
        }

        /// <summary>The modal window open on the form's thread other than <paramref name="form"/> (a message box or the note editor).</summary>
        private static Form WaitForModal(Form form)
        {
            Form modal = null;
            // The search runs on the form's thread and keeps only modal forms made on that thread,
            // leaving out the form itself.
            Ui.WaitUntil(() => (modal = Ui.On(form, () => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f != form && !f.InvokeRequired))) != null);
            return modal;
        }

        /// <summary>Writes the text into the open note editor and clicks OK.</summary>
        internal static void SaveNote(FormMessage form, string text)
        {
            // The cast throws if the modal window is not the note editor, such as when a message
            // box opened instead.
            var editor = (FormMessageNote)WaitForModal(form);
            Ui.On(editor, () =>
            {
                editor.Controls.Find("textNote", true)[0].Text = text;
                ((Button)editor.Controls.Find("buttonOK", true)[0]).PerformClick();
            });
            // OK may close or only hide the editor, so either counts as done.
            Ui.WaitUntil(() => editor.IsDisposed || !Ui.On(form, () => editor.Visible));
        }

        private static DataRow[] StoredNotes(Guid message)
        {
            lock (StandInServer.Data)
            {
                return StandInServer.Server.Database.EnsureTable(typeof(MessageNote)).Select("MessageUid = '" + message + "'");
            }
        }

        [Fact]
        public void NotesAreListedOldestFirstOrSaidToBeNone()
        {
            LogIn();
            Guid message = AddMessage("With notes");
            // The later note is inserted first, so the expected order comes from the created
            // times, not from insertion.
            Insert(typeof(MessageNote), "MessageUid", message, "CreatedDateTime", Day.AddHours(2), "Note", "second note");
            Insert(typeof(MessageNote), "MessageUid", message, "CreatedDateTime", Day.AddHours(1), "Note", "first note");
            Guid bare = AddMessage("No notes");

            FormMessage form = Open(message);
            FormMessage bareForm = Open(bare);
            try
            {
                string html = (string)Script(form, form.ControlMessageNotes.WebBrowser, "cyviRix.MessageNotes.GetHTML()");
                // This range also fails when "first note" is missing, since -1 lies below zero.
                Assert.InRange(html.IndexOf("first note"), 0, html.IndexOf("second note") - 1);
                // A message with no notes must render exactly this sentence.
                Assert.Equal("<span class='std std'>This message does not have any notes.</span>",
                    Script(bareForm, bareForm.ControlMessageNotes.WebBrowser, "cyviRix.MessageNotes.GetHTML()"));
            }
            finally
            {
                Close(form);
                Close(bareForm);
            }
        }

        [Fact]
        public void NoteButtonAddsANoteWithTheUserAsAuthor()
        {
            Guid user = LogIn();
            Guid message = AddMessage("Add a note");
            FormMessage form = Open(message);
            try
            {
                // The click is queued with BeginInvoke because it opens a modal editor that would
                // block the form's thread until SaveNote answers it.
                Ui.On(form, () => form.BeginInvoke(new MethodInvoker(() => ((Button)form.ControlMessageNotes.Controls["buttonNote"]).PerformClick())));
                SaveNote(form, "called back");

                DataRow note = Assert.Single(StoredNotes(message));
                Assert.Equal("called back", note["Note"]);
                // The stored note names the logged-in user as its author.
                Assert.Equal(user, note["CreatedByUid"]);
                Assert.Contains("called back", (string)Script(form, form.ControlMessageNotes.WebBrowser, "cyviRix.MessageNotes.GetHTML()"));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void EditingANoteSavesTheChange()
        {
            LogIn();
            Guid message = AddMessage("Edit a note");
            Guid note = Insert(typeof(MessageNote), "MessageUid", message, "CreatedDateTime", Day, "Note", "draft");
            FormMessage form = Open(message);
            try
            {
                // Editing opens the same modal editor, so the script call is queued for the same
                // reason as the note button.
                Ui.On(form, () => form.BeginInvoke(new MethodInvoker(() => form.ControlMessageNotes.WebBrowser.axWebBrowser.RunScript("cyviRix.MessageNotes.EditNote('" + note + "')"))));
                SaveNote(form, "final");

                Assert.Equal("final", Assert.Single(StoredNotes(message))["Note"]);
            }
            finally
            {
                Close(form);
            }
        }

        /// <summary>
        /// Completed without the permission gives one refusal and a read-only form gives another.
        /// Completed with the permission opens the editor.
        /// </summary>
        [Theory]
        [InlineData(true, false, false, "Message is Completed")]
        [InlineData(false, false, true, "Message in Read-Only Mode")]
        [InlineData(true, true, false, null)]
        public void AddingANoteIsRefusedOnACompletedMessageWithoutThePermissionAndOnAReadOnlyForm(bool completed, bool permitted, bool readOnly, string refusal)
        {
            LogIn(permitted ? new[] { "AddNoteCompletedMessage" } : new string[0]);
            Guid message = completed ? AddMessage("Done", "DateCompleted", Day) : AddMessage("Locked");
            FormMessage form = Open(message);
            try
            {
                // Read-only mode is set before the note is requested, so the page sees it.
                Ui.On(form, () => form.IsReadOnly = readOnly);
                Ui.On(form, () => form.BeginInvoke(new MethodInvoker(() => form.ControlMessageNotes.WebBrowser.axWebBrowser.RunScript("cyviRix.MessageNotes.CreateNewNote()"))));
                Form modal = WaitForModal(form);
                if (refusal == null)
                {
                    Assert.IsType<FormMessageNote>(modal);
                    SaveNote(form, "late note");
                    Assert.Single(StoredNotes(message));
                }
                else
                {
                    Assert.Equal(refusal, Ui.On(form, () => modal.Text));
                    // The refusal box is answered with OK; the test then waits until no modal
                    // window is left on the form's thread.
                    Ui.Answer(form, "OK");
                    Ui.WaitUntil(() => Ui.On(form, () => !Application.OpenForms.Cast<Form>().Any(f => f.Modal && !f.InvokeRequired)));
                    // After a refusal no note is stored.
                    Assert.Empty(StoredNotes(message));
                }
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void RecipientHistoryIsNewestFirstWithWhoAssignedIt()
        {
            LogIn();
            // The four history rows point at a user view row, a person view row, the system user
            // and a key with no row. Their assignment days are inserted out of order.
            Guid user = Insert(typeof(ViewFindUser), "FullName", "Ann User");
            Guid person = Insert(typeof(ViewFindPerson), "FullName", "Pat Person");
            Guid message = AddMessage("Routed");
            string recipients = "<users><user name='Dr A'/><user name='Nurse B'/></users>";
            Insert(typeof(MessageRecipientHistory), "MessageUid", message, "AssignmentDate", Day.AddDays(1), "MessageRecipientRespondToUid", user, "UserList", recipients, "Header", "h1");
            Insert(typeof(MessageRecipientHistory), "MessageUid", message, "AssignmentDate", Day.AddDays(4), "MessageRecipientRespondToUid", person, "UserList", recipients, "Header", "h4");
            Insert(typeof(MessageRecipientHistory), "MessageUid", message, "AssignmentDate", Day.AddDays(3), "MessageRecipientRespondToUid", KnownUser.SystemUser, "UserList", recipients, "Header", "h3");
            Insert(typeof(MessageRecipientHistory), "MessageUid", message, "AssignmentDate", Day.AddDays(2), "MessageRecipientRespondToUid", Guid.NewGuid(), "UserList", recipients, "Header", "h2");
            FormMessage form = Open(message);
            try
            {
                string html = (string)Script(form, form.ControlMessageUpdate.WebBrowser, "cyviRix.MessageRecipientHistory.GetHTML()");

                // Splitting on "<tr" and dropping the text before the first gives one piece per
                // table row, so four pieces means exactly four rows.
                string[] rows = html.Split(new[] { "<tr" }, StringSplitOptions.None).Skip(1).ToArray();
                Assert.Equal(4, rows.Length);
                // The newest row, day 4, names the person and joins the recipient names with a
                // semicolon.
                Assert.Contains(" by Pat Person</td><td class='std'>Dr A;Nurse B</td><td class='std'>h4</td>", rows[0]);
                Assert.Contains(" by System</td>", rows[1]);
                // An assigner key matching no user or person shows the not-found text in bold.
                Assert.Contains(" by <b>[Last Modified By User was not found]</b></td>", rows[2]);
                Assert.Contains(" by Ann User</td>", rows[3]);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ThreadNestsTheParentMessagesWithTheirNotesAndOpensOne()
        {
            LogIn();
            Guid first = AddMessage("First question");
            Insert(typeof(MessageNote), "MessageUid", first, "CreatedDateTime", Day, "Note", "note on first");
            // The chain runs first, then reply, then latest; latest is opened, so the thread shows
            // its two ancestors.
            Guid reply = AddMessage("The reply", "ParentMessageUid", first);
            Guid latest = AddMessage("Latest answer", "ParentMessageUid", reply);
            FormMessage form = Open(latest);
            FormMessage opened = null;
            try
            {
                string html = (string)Script(form, form.ControlMessageThread.WebBrowser, "cyviRix.MessageThread.GetHTML()");

                // The opened message itself is not part of its thread.
                Assert.DoesNotContain("Latest answer", html);
                int firstAt = html.IndexOf("First question body");
                // The note on the first message sits between that message's body and the first
                // divider.
                Assert.InRange(html.IndexOf("note on first"), firstAt, html.IndexOf("<hr/>"));
                Assert.InRange(html.IndexOf("The reply body"), html.IndexOf("<hr/>"), int.MaxValue);
                // Each thread entry links to its message through an EditMessage call with that
                // message's key.
                Assert.Contains("onclick='cyviRix.MessageThread.EditMessage(\"" + reply + "\")'", html);

                Script(form, form.ControlMessageThread.WebBrowser, "cyviRix.MessageThread.EditMessage('" + reply + "')");
                // The linked message opens in a new, separate message window.
                opened = WaitForForm<FormMessage>(f => f.Message.MessageUid == reply);
                Assert.NotSame(form, opened);
            }
            finally
            {
                Close(form);
                // The second window exists only if the test got that far.
                if (opened != null)
                {
                    Close(opened);
                }
            }
        }

        [Fact]
        public void MessageCenterListsItsMessages()
        {
            Guid user = LogIn();
            // The centre's filter criteria are stored with a placeholder. The expected list keeps
            // only rows whose recipient is this user, so the placeholder is filled with that user.
            Guid centre = Insert(typeof(MessageFilter), "UserUid", user, "Criteria", "RecipientUid = {0}");
            Insert(typeof(ViewMessageFilter), "RecipientUid", user, "CreatedDateTime", Day, "Header", "older for me", "Patient", "Doe, Jane");
            Insert(typeof(ViewMessageFilter), "RecipientUid", user, "CreatedDateTime", Day.AddDays(1), "Header", "newer for me", "Patient", "Roe, Rick");
            Insert(typeof(ViewMessageFilter), "RecipientUid", Guid.NewGuid(), "CreatedDateTime", Day, "Header", "for someone else", "Patient", "Doe, Jane");

            // The search form is started by names, with the filter control type, the window title
            // and the filter key.
            PrmForm.StartThreadedForm("cyviRix.Prm.Client.UI.BaseControls.FormSearch", "cyviRix.Prm.Client.UI.Messaging.ControlMessageCenterFilter", "Message Center", centre);
            FormSearch form = WaitForForm<FormSearch>(f => true);
            try
            {
                var filter = (ControlMessageCenterFilter)form.FilterControl;
                Assert.Equal("Message Center", Ui.On(form, () => form.Text));
                // The third column holds the header; the other recipient's message is left out and
                // the newer message comes first.
                Assert.Equal(new[] { "newer for me", "older for me" },
                    Ui.On(form, () => filter.ListMessages.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToArray()));
            }
            finally
            {
                Close(form);
            }
        }
    }
}
