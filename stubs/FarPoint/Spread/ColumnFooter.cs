// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>The column footer area of a sheet (not shown by the stand-in grid).</summary>
    public class ColumnFooter
    {
        internal ColumnFooter()
        {
        }

        public StyleInfo DefaultStyle { get; } = new StyleInfo();
    }
}
