// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
using System.Collections.Generic;

namespace FarPoint.Win.Spread
{
    /// <summary>The cells of a sheet (SheetView.Cells) or of its column header (ColumnHeader.Cells), by row and column.</summary>
    public class CellCollection
    {
        private readonly SheetView sheet;
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();

        internal CellCollection(SheetView sheet)
        {
            this.sheet = sheet;
        }

        public Cell this[int row, int column]
        {
            get { return Get(row, column); }
        }

        /// <summary>The cell at row, column; the same Cell object is returned on every call.</summary>
        public Cell Get(int row, int column)
        {
            Cell cell;
            if (!cells.TryGetValue(Key(row, column), out cell))
            {
                cell = new Cell(sheet);
                cells.Add(Key(row, column), cell);
            }
            return cell;
        }

        /// <summary>The cell if it was ever touched, else null (reading does not create cells).</summary>
        internal Cell Find(int row, int column)
        {
            Cell cell;
            cells.TryGetValue(Key(row, column), out cell);
            return cell;
        }

        /// <summary>Drops the cells outside rows x columns.</summary>
        internal void Trim(int rows, int columns)
        {
            var outside = new List<long>();
            foreach (long key in cells.Keys)
            {
                if ((int)(key >> 32) >= rows || (int)(key & 0xFFFFFFFF) >= columns)
                {
                    outside.Add(key);
                }
            }
            foreach (long key in outside)
            {
                cells.Remove(key);
            }
        }

        internal void Clear()
        {
            cells.Clear();
        }

        private static long Key(int row, int column)
        {
            return ((long)row << 32) | (uint)column;
        }
    }
}
