// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, through PrmSpread).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    /// <summary>
    /// The spread control. It holds sheets and shows the active sheet (the first one) in a
    /// DataGridView in virtual mode, so the grid always reads the sheet's own cells. Edits in the grid
    /// are written back to the sheet; locked columns and cells cannot be edited.
    /// </summary>
    public class FpSpread : Control, ISupportInitialize
    {
        private readonly DataGridView grid;
        private bool initializing;
        private TextTipPolicy textTipPolicy;
        private VisualStyles visualStyles;

        public FpSpread()
        {
            grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.VirtualMode = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.CellValueNeeded += Grid_CellValueNeeded;
            grid.CellValuePushed += Grid_CellValuePushed;
            grid.CellBeginEdit += Grid_CellBeginEdit;
            grid.CellFormatting += Grid_CellFormatting;
            Controls.Add(grid);
            Sheets = new SheetViewCollection(Sheet_Added);
            HorizontalScrollBar = new FpScrollBar();
            VerticalScrollBar = new FpScrollBar();
        }

        public SheetViewCollection Sheets { get; }

        /// <summary>The sheet shown: the first sheet, or null while the spread has none.</summary>
        public SheetView ActiveSheet
        {
            // The active sheet here is always the first sheet. The real FpSpread lets
            // ActiveSheetIndex pick any sheet as active.
            get { return Sheets.Count > 0 ? Sheets[0] : null; }
        }

        public BorderStyle BorderStyle
        {
            get { return grid.BorderStyle; }
            set { grid.BorderStyle = value; }
        }

        public DefaultFocusIndicatorRenderer FocusRenderer { get; set; }

        public FpScrollBar HorizontalScrollBar { get; }

        public FpScrollBar VerticalScrollBar { get; }

        /// <summary>
        /// This stub only stores the scroll bar policies. The grid shows its scroll bars as needed
        /// whatever the policy, while the real FpSpread hides or shows its scroll bars by these
        /// settings.
        /// </summary>
        public ScrollBarPolicy HorizontalScrollBarPolicy { get; set; }

        public ScrollBarPolicy VerticalScrollBarPolicy { get; set; }

        public SelectionBlockOptions SelectionBlockOptions { get; set; }

        /// <summary>
        /// This stub only stores the skin and never applies it to the grid. In the real FpSpread,
        /// setting a skin changes the control's look.
        /// </summary>
        public SpreadSkin Skin { get; set; }

        public bool SortList { get; set; }

        /// <summary>Floating shows the full cell text as a tool tip.</summary>
        public TextTipPolicy TextTipPolicy
        {
            get { return textTipPolicy; }
            set { textTipPolicy = value; grid.ShowCellToolTips = value == TextTipPolicy.Floating; }
        }

        /// <summary>Off draws the headers without system visual styles.</summary>
        public VisualStyles VisualStyles
        {
            get { return visualStyles; }
            set { visualStyles = value; grid.EnableHeadersVisualStyles = value != VisualStyles.Off; }
        }

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            SyncLayout();
        }

        private void Sheet_Added(SheetView sheet)
        {
            sheet.Changed += layout =>
            {
                if (sheet != ActiveSheet)
                {
                    return;
                }
                if (layout)
                {
                    SyncLayout();
                }
                else
                {
                    grid.Invalidate();
                }
            };
            SyncLayout();
        }

        /// <summary>Makes the grid's rows, columns, headers and settings match the active sheet.</summary>
        private void SyncLayout()
        {
            SheetView sheet = ActiveSheet;
            if (initializing || sheet == null)
            {
                return;
            }
            if (sheet.ColumnCount == 0)
            {
                grid.Rows.Clear();
                grid.Columns.Clear();
            }
            else
            {
                grid.ColumnCount = sheet.ColumnCount;
                for (int c = 0; c < sheet.ColumnCount; c++)
                {
                    DataGridViewColumn gridColumn = grid.Columns[c];
                    Column column = sheet.Columns.Find(c) ?? sheet.Columns.Default;
                    gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                    gridColumn.HeaderText = sheet.HeaderText(c);
                    gridColumn.Width = System.Math.Max(gridColumn.MinimumWidth, (int)System.Math.Round(column.Width));
                    gridColumn.Resizable = column.Resizable ? DataGridViewTriState.True : DataGridViewTriState.False;
                }
                grid.RowCount = sheet.RowCount;
            }
            grid.RowHeadersVisible = sheet.RowHeader.Visible;
            grid.RowHeadersWidthSizeMode = sheet.RowHeader.Columns.Default.Resizable
                ? DataGridViewRowHeadersWidthSizeMode.EnableResizing
                : DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grid.SelectionMode = sheet.SelectionUnit == SelectionUnit.Row
                ? DataGridViewSelectionMode.FullRowSelect
                : DataGridViewSelectionMode.CellSelect;
            grid.MultiSelect = sheet.SelectionPolicy != SelectionPolicy.Single;
            if (!sheet.GrayAreaBackColor.IsEmpty)
            {
                grid.BackgroundColor = sheet.GrayAreaBackColor;
            }
            grid.Invalidate();
        }

        private void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            Cell cell = ActiveSheet?.Cells.Find(e.RowIndex, e.ColumnIndex);
            e.Value = cell?.Value;
        }

        private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            ActiveSheet.Cells.Get(e.RowIndex, e.ColumnIndex).Value = e.Value;
        }

        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            SheetView sheet = ActiveSheet;
            Column column = sheet.Columns.Find(e.ColumnIndex) ?? sheet.Columns.Default;
            Cell cell = sheet.Cells.Find(e.RowIndex, e.ColumnIndex);
            e.Cancel = column.Locked || (cell != null && cell.Locked);
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            SheetView sheet = ActiveSheet;
            if (sheet != null && e.RowIndex >= 0)
            {
                Color back = sheet.AlternatingRows.ForRow(e.RowIndex).BackColor;
                if (!back.IsEmpty)
                {
                    e.CellStyle.BackColor = back;
                }
            }
        }
    }
}
