// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
using System.Collections.Generic;

namespace FarPoint.Win.Spread
{
    /// <summary>The columns of a sheet (SheetView.Columns) or of the row header (RowHeader.Columns).</summary>
    public class ColumnCollection
    {
        private readonly SheetView sheet;
        private readonly CellCollection headerCells;
        private readonly Dictionary<int, Column> columns = new Dictionary<int, Column>();

        internal ColumnCollection(SheetView sheet, CellCollection headerCells)
        {
            this.sheet = sheet;
            this.headerCells = headerCells;
            Default = new Column(sheet, null, -1, null);
        }

        /// <summary>Settings a column starts from when it is first used.</summary>
        public Column Default { get; }

        public Column this[int index]
        {
            get { return Get(index); }
        }

        /// <summary>The column at index; the same Column object is returned on every call.</summary>
        public Column Get(int index)
        {
            Column column;
            if (!columns.TryGetValue(index, out column))
            {
                column = new Column(sheet, headerCells, index, Default);
                columns.Add(index, column);
            }
            return column;
        }

        internal Column Find(int index)
        {
            Column column;
            columns.TryGetValue(index, out column);
            return column;
        }

        internal void Trim(int count)
        {
            var outside = new List<int>();
            foreach (int index in columns.Keys)
            {
                if (index >= count)
                {
                    outside.Add(index);
                }
            }
            foreach (int index in outside)
            {
                columns.Remove(index);
            }
        }

        internal void Clear()
        {
            columns.Clear();
        }
    }
}
