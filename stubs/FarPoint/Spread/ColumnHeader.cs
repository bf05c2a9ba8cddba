// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>The column header area of a sheet: one row of header cells holding the column labels.</summary>
    public class ColumnHeader
    {
        internal ColumnHeader(SheetView sheet)
        {
            Cells = new CellCollection(sheet);
        }

        /// <summary>Header cells; row 0, column c is the label of column c.</summary>
        public CellCollection Cells { get; }

        public StyleInfo DefaultStyle { get; } = new StyleInfo();
    }
}
