using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// Finds and shows the rows of a find table (a table of the database, named by its id) in a
    /// grid, with a search over the text columns. With "ListEditor" set in its context the rows
    /// may be edited; the edits stay in the control's object context until SaveData.
    /// </summary>
    public class ControlFind : PrmDOUserControl
    {
        private readonly DataGridView grid = new DataGridView { Name = "grid", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly TextBox textSearch = new TextBox { Name = "textSearch", Dock = DockStyle.Fill };
        private readonly Button buttonSearch = new Button { Name = "buttonSearch", Text = "Search (F3)", Dock = DockStyle.Right, Width = 90 };
        private readonly FlowLayoutPanel panelOKCancel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
        private DataTable table;
        private bool loading;

        public ControlFind(ObjectContext objectContext, string findTableId, bool loadData)
        {
            ObjectContext = objectContext;
            Name = findTableId;
            FindDBAccess = new FindDBAccess(findTableId);
            var panelSearch = new Panel { Dock = DockStyle.Top, Height = 24 };
            panelSearch.Controls.Add(textSearch);
            panelSearch.Controls.Add(buttonSearch);
            var buttonCancel = new Button { Text = "Cancel" };
            var buttonOK = new Button { Text = "OK" };
            buttonCancel.Click += (sender, e) => CloseParentForm(DialogResult.Cancel);
            buttonOK.Click += (sender, e) => CloseParentForm(DialogResult.OK);
            panelOKCancel.Controls.Add(buttonCancel);
            panelOKCancel.Controls.Add(buttonOK);
            Controls.Add(grid);
            Controls.Add(panelSearch);
            Controls.Add(panelOKCancel);
            buttonSearch.Click += (sender, e) => Search();
            // A value typed into a cell counts as a change as soon as the cell is left.
            grid.CellValueChanged += (sender, e) => Modified = true;
            if (loadData)
            {
                LoadData();
            }
        }

        public FindDBAccess FindDBAccess { get; private set; }

        /// <summary>Runs the search; F3 in the list editor clicks it.</summary>
        public Button ButtonSearch
        {
            get { return buttonSearch; }
        }

        public bool ShowOKCancel
        {
            get { return panelOKCancel.Visible; }
            set { panelOKCancel.Visible = value; }
        }

        public bool MultiSelect
        {
            get { return grid.MultiSelect; }
            set { grid.MultiSelect = value; }
        }

        /// <summary>The rows shown, after the search filter.</summary>
        public DataView Rows
        {
            get { return (DataView)grid.DataSource; }
        }

        /// <summary>Reads the find table's rows into the object context (rows changed here are kept) and shows them.</summary>
        public void LoadData()
        {
            loading = true;
            try
            {
                ((IDataStore)ObjectContext).Fetch(FindDBAccess.FindTableId, null, null);
            }
            finally
            {
                loading = false;
            }
            if (table == null)
            {
                table = ObjectContext.DataSet.Tables[FindDBAccess.FindTableId];
                table.RowChanged += Table_RowChanged;
                grid.DataSource = new DataView(table);
            }
        }

        /// <summary>Reads the rows again and shows those whose text columns contain the search text.</summary>
        public void Search()
        {
            grid.EndEdit();
            LoadData();
            string text = textSearch.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
            Rows.RowFilter = text.Length == 0 ? "" : string.Join(" OR ", table.Columns.Cast<DataColumn>()
                .Where(c => c.DataType == typeof(string))
                .Select(c => "[" + c.ColumnName + "] LIKE '%" + text + "%'"));
        }

        /// <summary>Saves through the base class after taking the edit still open in the grid.</summary>
        public override bool SaveData(bool refresh)
        {
            grid.EndEdit();
            BindingContext[grid.DataSource].EndCurrentEdit();
            return base.SaveData(refresh);
        }

        protected override void RefreshData()
        {
            Search();
        }

        /// <summary>The rows can be edited only in the list editor; the key columns never.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.ReadOnly = !FindDBAccess.ControlContext.Contains("ListEditor");
            foreach (DataGridViewColumn column in grid.Columns)
            {
                column.ReadOnly = column.ValueType == typeof(Guid);
            }
        }

        private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (!loading && e.Action == DataRowAction.Change)
            {
                Modified = true;
            }
        }

        private void CloseParentForm(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && table != null)
            {
                table.RowChanged -= Table_RowChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>Selects the rows shown that satisfy the condition, and only those.</summary>
        public void SelectRows(Func<DataRow, bool> condition)
        {
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
            {
                row.Selected = condition(((DataRowView)row.DataBoundItem).Row);
            }
        }

        /// <summary>The rows the user selected (those of the selected cells, else the current row).</summary>
        public DataRow[] SelectedRows
        {
            get
            {
                var rows = grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().ToList();
                if (rows.Count == 0 && grid.CurrentRow != null)
                {
                    rows.Add(grid.CurrentRow);
                }
                return rows.OrderBy(r => r.Index).Select(r => ((DataRowView)r.DataBoundItem).Row).ToArray();
            }
        }
    }
}
