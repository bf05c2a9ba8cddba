using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// Lets the user pick rows of a find table in a find dialog (a <see cref="ControlFind"/> with
    /// OK and Cancel) and keeps the picks.
    /// </summary>
    public class FindTextControl : PrmDOUserControl
    {
        public FindTextControl()
        {
            SelectedItems = new SelectedItemsCollection();
            ControlContext = new ControlContext();
        }

        /// <summary>The find table the rows are picked from.</summary>
        public string FindTableName { get; set; }

        /// <summary>True when several rows may be picked.</summary>
        public bool MultiSelect { get; set; }

        /// <summary>Values the find works with (the object the picks are for, and so on).</summary>
        public ControlContext ControlContext { get; private set; }

        /// <summary>The rows picked: set beforehand to preselect them, replaced when the user picks with OK.</summary>
        public SelectedItemsCollection SelectedItems { get; private set; }

        /// <summary>Raised when the user changed the items chosen.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>The first item chosen; Guid.Empty when none.</summary>
        public Guid SelectedGuid
        {
            get { return SelectedItems.Count == 0 ? Guid.Empty : SelectedItems.Item(0).GuidKey; }
        }

        /// <summary>The items chosen.</summary>
        public Guid[] SelectedGuids
        {
            get { return SelectedItems.GetGuidList().Cast<Guid>().ToArray(); }
        }

        /// <summary>Shows the calendars as the items chosen.</summary>
        public void LoadData(Guid[] calendarUids)
        {
            SelectedItems.Clear();
            using (ObjectContext context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                foreach (Guid uid in calendarUids)
                {
                    ListCalendar calendar = new ListCalendarFactory(context).FindObject(uid);
                    if (calendar != null)
                    {
                        SelectedItems.Add(new SelectedItem(uid, calendar.Name, calendar.DisplayInterval));
                    }
                }
            }
            Refresh();
        }

        /// <summary>The user chooses the calendars.</summary>
        public void Choose(Guid[] calendarUids)
        {
            LoadData(calendarUids);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the names of the items chosen.</summary>
        public override void Refresh()
        {
            Text = string.Join(", ", SelectedItems.Cast<SelectedItem>().Select(i => i.Text ?? i.Name));
            base.Refresh();
        }

        /// <summary>Opens the find dialog searching for <paramref name="searchText"/>; true when the user picked with OK.</summary>
        public bool ShowDialog(string searchText)
        {
            return ShowDialog(searchText, false);
        }

        /// <summary>Opens the find dialog searching for <paramref name="searchText"/>; true when the user picked with OK.</summary>
        public bool ShowDialog(string searchText, bool showNew)
        {
            using (var form = new PrmForm { Text = "Find", Size = new Size(640, 480), StartPosition = FormStartPosition.CenterParent })
            using (var find = new ControlFind(ObjectContext, FindTableName, true) { Dock = DockStyle.Fill, ShowOKCancel = true, MultiSelect = MultiSelect })
            {
                form.ToolStripContainer.ContentPanel.Controls.Add(find);
                Guid[] preselected = SelectedGuids;
                form.Shown += (sender, e) => find.SelectRows(row => preselected.Contains(KeyOf(row)));
                if (form.ShowDialog(FindForm()) != DialogResult.OK)
                {
                    return false;
                }
                SelectedItems.Clear();
                int order = 0;
                foreach (DataRow row in find.SelectedRows)
                {
                    SelectedItems.Add(new SelectedItem { GuidKey = KeyOf(row), Name = NameOf(row), Order = order++ });
                }
                return true;
            }
        }

        private static Guid KeyOf(DataRow row)
        {
            string key = row.Table.ExtendedProperties["PrimaryKey"] as string;
            DataColumn column = key != null && row.Table.Columns.Contains(key) ? row.Table.Columns[key] : row.Table.Columns.Cast<DataColumn>().First(c => c.DataType == typeof(Guid));
            return (Guid)row[column];
        }

        private static string NameOf(DataRow row)
        {
            string column = new[] { "Name", "Caption" }.FirstOrDefault(c => row.Table.Columns.Contains(c));
            return column == null ? null : Convert.ToString(row[column]);
        }
    }
}
