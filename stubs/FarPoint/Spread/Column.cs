// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>One column of a sheet. Label is the column's header cell (ColumnHeader.Cells[0, index]).</summary>
    public class Column
    {
        private readonly SheetView sheet;
        private readonly CellCollection headerCells;
        private readonly int index;
        private string label;
        private bool locked;
        private float width = 60F;
        private bool resizable = true;

        /// <summary>headerCells is null for a column with no header row (the row header's columns).</summary>
        internal Column(SheetView sheet, CellCollection headerCells, int index, Column template)
        {
            this.sheet = sheet;
            this.headerCells = headerCells;
            this.index = index;
            if (template != null)
            {
                locked = template.locked;
                width = template.width;
                resizable = template.resizable;
            }
        }

        public string Label
        {
            get { return headerCells != null ? headerCells.Get(0, index).Text : label; }
            set
            {
                if (headerCells != null)
                {
                    headerCells.Get(0, index).Value = value;
                }
                else
                {
                    label = value;
                }
            }
        }

        /// <summary>Cells of a locked column cannot be edited in the grid.</summary>
        public bool Locked
        {
            get { return locked; }
            set { locked = value; sheet.OnChanged(true); }
        }

        /// <summary>Width in pixels.</summary>
        public float Width
        {
            get { return width; }
            set { width = value; sheet.OnChanged(true); }
        }

        public bool Resizable
        {
            get { return resizable; }
            set { resizable = value; sheet.OnChanged(true); }
        }
    }
}
