/*
 * Tests the list editor, which runs on a UI thread of its own, against find-table and lookup rows
 * written into the server's shared DataSet. The constructor rebuilds these rows for every test, so
 * each test starts from Red/Blue, Circle and Onset. Select, Edit and OpenedFind drive the editor
 * on its thread, and StoredName reads back what a save wrote. Dispose drops unsaved edits so that
 * closing shows no prompt, then waits for the editor's thread to end before the next test opens
 * another editor.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client;
using cyviRix.Prm.Client.UI.BaseControls;
using Xunit;

namespace Prm.Client.Tests.UI
{
    /// <summary>The list editor over find tables inserted in the server's database.</summary>
    [Collection("WinForms")]
    public class ListEditorTests : IDisposable
    {
        /// <summary>
        /// The server holds this same DataSet, so every read or write here takes its lock.
        /// </summary>
        private readonly DataSet data = AppServer.Data;
        private PrmListEditor editor;
        private Ui.FormThread editorThread;

        public ListEditorTests()
        {
            // The editor's object contexts load from and save to the server's store.
            ObjectContextFactory.DataStore = AppServer.Store;
            lock (data)
            {
                DataTable tables = data.Tables["ViewFindTable"];
                // Clearing the table drops the find tables left by earlier tests.
                tables.Clear();
                AddFindTable("ListColor", "Colors", "Demographics", true, false);
                AddFindTable("ListShape", "Shapes", "Clinical", true, false);
                // The tree test expects only Shapes under Clinical, so the entries for this hidden
                // table, the inactive ListOld and ViewBookingTime must not be shown.
                AddFindTable("ListHidden", "Hidden", "Clinical", false, false);
                AddFindTable("ListOld", "Old", "Clinical", true, true);
                AddFindTable("ViewBookingTime", "Booking Times", "Clinical", true, false);
                AddRows("ListColor", "ColorUid", "Red", "Blue");
                AddRows("ListShape", "ShapeUid", "Circle");
                // This row backs the "HPI Category/Description" entry used by the save-button
                // test.
                AddRows("KdbHpi", "KdbHpiUid", "Onset");
                // Accepting the changes makes these rows the unchanged starting state.
                data.AcceptChanges();
            }
        }

        /// <summary>Closes the editor without a save prompt: what a test left unsaved is dropped.</summary>
        public void Dispose()
        {
            if (editor != null && !editor.IsDisposed)
            {
                Ui.On(editor, () =>
                {
                    ControlFind find = Ui.Find<ControlFind>(editor);
                    if (find != null)
                    {
                        find.Modified = false;
                    }
                });
                Ui.Close(editor);
                Ui.WaitUntil(() => editor.IsDisposed);
            }
            // Otherwise the next editor's tree can hang when it scrolls (README, known limits).
            editorThread?.WaitForEnd();
        }

        private void AddFindTable(string id, string name, string folder, bool show, bool inactive)
        {
            DataRow row = data.Tables["ViewFindTable"].NewRow();
            row["ViewFindTableUid"] = Guid.NewGuid();
            row["Id"] = id;
            row["Name"] = name;
            row["Folder"] = folder;
            row["ShowInListEditor"] = show;
            row["Inactive"] = inactive;
            data.Tables["ViewFindTable"].Rows.Add(row);
        }

        /// <summary>A fresh lookup table; its names may be at most 20 characters long.</summary>
        private void AddRows(string table, string key, params string[] names)
        {
            if (data.Tables.Contains(table))
            {
                // Removing and re-adding the table means the rows of one test never carry into the
                // next.
                data.Tables.Remove(table);
            }
            DataTable rows = data.Tables.Add(table);
            rows.Columns.Add(key, typeof(Guid));
            // The 20-character limit lets a test force a failed save by entering a longer name.
            rows.Columns.Add("Name", typeof(string)).MaxLength = 20;
            foreach (string name in names)
            {
                rows.Rows.Add(Guid.NewGuid(), name);
            }
        }

        private string StoredName(string table, int row)
        {
            lock (data)
            {
                // Rows are read by their insertion index, for example ListColor row 0 is Red and
                // row 1 is Blue.
                return (string)data.Tables[table].Rows[row]["Name"];
            }
        }

        private void Open()
        {
            editor = (PrmListEditor)PrmForm.ReturnStartThreadedForm("cyviRix.Prm.Client.PrmListEditor", null);
            // The editor's thread is captured while the form is still alive, because Dispose needs
            // it after the form is gone.
            editorThread = Ui.ThreadOf(editor);
        }

        private TreeView Tree
        {
            get { return Ui.On(editor, () => Ui.Find<PrmTreeView>(editor)); }
        }

        /// <summary>Selects the entry the way SelectNode does (on the editor's thread, without waiting).</summary>
        private void Select(string title)
        {
            // Calling SelectNode directly does not block the test while a save prompt is open, so
            // Ui.Answer can click it.
            editor.SelectNode(title);
        }

        private string Selected()
        {
            return Ui.On(editor, () => Tree.SelectedNode?.Text);
        }

        private ControlFind OpenedFind()
        {
            ControlFind find = null;
            // The find control opens some time after a selection, so this polls until it exists.
            Ui.WaitUntil(() => (find = Ui.On(editor, () => Ui.Find<ControlFind>(editor))) != null);
            return find;
        }

        private void Edit(ControlFind find, int row, string name)
        {
            Ui.On(editor, () =>
            {
                DataRowView view = find.Rows[row];
                view["Name"] = name;
                // EndEdit commits the value to the row, which is what marks the find as modified.
                view.EndEdit();
            });
        }

        [Fact]
        public void ListsTablesInFolderOrderAndSavesAnEditedRow()
        {
            Open();
            Assert.Equal(new[] { "Clinical", "Demographics", "KDB", "Questionnaire" }, Ui.On(editor, () => Tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
            Assert.Equal(new[] { "Shapes" }, Ui.On(editor, () => Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
            Assert.Equal(new[] { "Colors", "Insurance Networks" }, Ui.On(editor, () => Tree.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));

            Select("Colors");
            ControlFind find = OpenedFind();
            Assert.Equal(new[] { "Red", "Blue" }, Ui.On(editor, () => find.Rows.Cast<DataRowView>().Select(r => (string)r["Name"]).ToArray()));
            Assert.Equal("List Editor - Colors", Ui.On(editor, () => editor.Text));

            Edit(find, 0, "Crimson");
            Select("Shapes");
            // Leaving a modified entry asks whether to save it, and Yes saves before the move.
            Ui.Answer(editor, "Yes");
            Ui.WaitUntil(() => Selected() == "Shapes");
            Assert.Equal("Crimson", StoredName("ListColor", 0));
        }

        [Fact]
        public void LeavingWithoutSavingDropsTheEdit()
        {
            Open();
            Select("Colors");
            Edit(OpenedFind(), 1, "Navy");
            Select("Shapes");
            Ui.Answer(editor, "No");
            Ui.WaitUntil(() => Selected() == "Shapes");
            Assert.Equal("Blue", StoredName("ListColor", 1));
        }

        [Fact]
        public void AFailedSaveKeepsTheEditorOnTheEntry()
        {
            Open();
            Select("Colors");
            ControlFind find = OpenedFind();
            Edit(find, 0, "A name far longer than the column allows");
            Select("Shapes");
            // Yes tries the save, which fails because "A name far longer than the column allows"
            // exceeds 20 characters.
            Ui.Answer(editor, "Yes");
            // The database refuses the row; the error is shown and the move is cancelled.
            Ui.Answer(editor, "OK");
            Assert.Equal("Colors", Selected());
            // After the failed save the same find is still open and still holds the edit.
            Assert.True(Ui.On(editor, () => find.Modified && !find.IsDisposed));
            Assert.Equal("Red", StoredName("ListColor", 0));
        }

        [Fact]
        public void ClosingAsksToSaveTheEdit()
        {
            Open();
            Select("Colors");
            Edit(OpenedFind(), 1, "Teal");
            // The close is posted to the editor's thread so the test thread stays free to answer
            // the save prompt that the close raises.
            editor.BeginInvoke(new MethodInvoker(editor.Close));
            Ui.Answer(editor, "Yes");
            Ui.WaitUntil(() => editor.IsDisposed);
            Assert.Equal("Teal", StoredName("ListColor", 1));
        }

        [Fact]
        public void SaveButtonFollowsTheChangesOfASaveableEntry()
        {
            Open();
            Select("Colors");
            OpenedFind();
            Select("HPI Category/Description");
            // The HPI entry must be selected before its own find is looked up.
            Ui.WaitUntil(() => Selected() == "HPI Category/Description");
            // F3 searches only in the table's own find, which has gone with its entry.
            Assert.False(Ui.On(editor, () => (bool)typeof(PrmListEditor).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { Keys.F3 })));
            ControlFind find = OpenedFind();
            Button save = Ui.On(editor, () => editor.Controls.Find("buttonSave", true).OfType<Button>().Single());
            // With no change made yet, the save button is disabled.
            Assert.False(Ui.On(editor, () => save.Enabled));
            Edit(find, 0, "A name far longer than the column allows");
            // The click is posted rather than invoked so that the error box it raises can be
            // answered.
            editor.BeginInvoke(new MethodInvoker(save.PerformClick));
            // The database refuses the row; the error is shown and the edit stays unsaved.
            Ui.Answer(editor, "OK");
            // A failed save leaves the button enabled and the edit pending.
            Assert.True(Ui.On(editor, () => save.Enabled && find.Modified));
            Edit(find, 0, "Gradual onset");
            Assert.True(Ui.On(editor, () => save.Visible && save.Enabled));
            Ui.On(editor, () => save.PerformClick());
            // A successful save disables the button again until the next change.
            Assert.False(Ui.On(editor, () => save.Enabled));
            Assert.Equal("Gradual onset", StoredName("KdbHpi", 0));
        }
    }
}
