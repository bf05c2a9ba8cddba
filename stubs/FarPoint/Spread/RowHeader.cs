// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>The row header area of a sheet (the grid's row headers).</summary>
    public class RowHeader
    {
        private readonly SheetView sheet;
        private bool visible = true;

        internal RowHeader(SheetView sheet)
        {
            this.sheet = sheet;
            Columns = new ColumnCollection(sheet, null);
        }

        /// <summary>The row header's own columns; Columns.Default.Resizable decides whether the header can be resized.</summary>
        public ColumnCollection Columns { get; }

        public StyleInfo DefaultStyle { get; } = new StyleInfo();

        public bool Visible
        {
            get { return visible; }
            set { visible = value; sheet.OnChanged(true); }
        }
    }
}
