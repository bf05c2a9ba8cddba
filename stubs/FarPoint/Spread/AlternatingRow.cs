// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
using System.Drawing;

namespace FarPoint.Win.Spread
{
    /// <summary>The look of one row in the repeating alternating-row pattern.</summary>
    public class AlternatingRow
    {
        private readonly SheetView sheet;
        private Color backColor;

        internal AlternatingRow(SheetView sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>Back colour of the rows at this place in the pattern; Color.Empty leaves the grid default.</summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; sheet.OnChanged(false); }
        }
    }
}
