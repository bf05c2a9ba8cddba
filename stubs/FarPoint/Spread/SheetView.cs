// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
using System;
using System.ComponentModel;
using System.Drawing;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    /// <summary>
    /// One sheet of a spread: its size, cells, column labels and display settings. The owning
    /// FpSpread shows it in a grid and is told of every change.
    /// </summary>
    public class SheetView : ISupportInitialize
    {
        private int rowCount;
        private int columnCount;
        private ReferenceStyle referenceStyle;
        private Color grayAreaBackColor;
        private SelectionPolicy selectionPolicy;
        private SelectionUnit selectionUnit;

        public SheetView()
        {
            AlternatingRows = new AlternatingRowCollection(this);
            Cells = new CellCollection(this);
            ColumnHeader = new ColumnHeader(this);
            Columns = new ColumnCollection(this, ColumnHeader.Cells);
            RowHeader = new RowHeader(this);
        }

        /// <summary>Raised on every change; the argument tells whether the layout (not only cell content) changed.</summary>
        internal event Action<bool> Changed;

        public string SheetName { get; set; }

        public int RowCount
        {
            get { return rowCount; }
            set
            {
                rowCount = value;
                Cells.Trim(rowCount, columnCount);
                OnChanged(true);
            }
        }

        public int ColumnCount
        {
            get { return columnCount; }
            set
            {
                columnCount = value;
                Cells.Trim(rowCount, columnCount);
                ColumnHeader.Cells.Trim(1, columnCount);
                Columns.Trim(columnCount);
                OnChanged(true);
            }
        }

        public CellCollection Cells { get; }

        public ColumnCollection Columns { get; }

        public AlternatingRowCollection AlternatingRows { get; }

        public ColumnHeader ColumnHeader { get; }

        public ColumnFooter ColumnFooter { get; } = new ColumnFooter();

        public RowHeader RowHeader { get; }

        public StyleInfo SheetCornerStyle { get; } = new StyleInfo();

        public StyleInfo ColumnFooterSheetCornerStyle { get; } = new StyleInfo();

        /// <summary>A1 labels unlabelled columns A, B, C, ...; R1C1 labels them 1, 2, 3, ...</summary>
        public ReferenceStyle ReferenceStyle
        {
            get { return referenceStyle; }
            set { referenceStyle = value; OnChanged(true); }
        }

        /// <summary>Colour of the area beyond the last row and column.</summary>
        public Color GrayAreaBackColor
        {
            get { return grayAreaBackColor; }
            set { grayAreaBackColor = value; OnChanged(true); }
        }

        public SelectionPolicy SelectionPolicy
        {
            get { return selectionPolicy; }
            set { selectionPolicy = value; OnChanged(true); }
        }

        public SelectionUnit SelectionUnit
        {
            get { return selectionUnit; }
            set { selectionUnit = value; OnChanged(true); }
        }

        /// <summary>Empties the sheet: no rows, columns, cells or labels; alternating rows back to default.</summary>
        public void Reset()
        {
            rowCount = 0;
            columnCount = 0;
            Cells.Clear();
            ColumnHeader.Cells.Clear();
            Columns.Clear();
            AlternatingRows.Clear();
            OnChanged(true);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>The text shown in the header of a column: its label, else the A1 or R1C1 default.</summary>
        internal string HeaderText(int column)
        {
            Cell cell = ColumnHeader.Cells.Find(0, column);
            if (cell != null && cell.Value != null)
            {
                return cell.Text;
            }
            if (referenceStyle == ReferenceStyle.R1C1)
            {
                return (column + 1).ToString();
            }
            string letters = "";
            for (int n = column + 1; n > 0; n = (n - 1) / 26)
            {
                letters = (char)('A' + (n - 1) % 26) + letters;
            }
            return letters;
        }

        internal void OnChanged(bool layout)
        {
            Changed?.Invoke(layout);
        }
    }
}
