// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
using System.Drawing;

namespace FarPoint.Win.Spread
{
    /// <summary>Style of a header, footer or corner area (DefaultStyle, SheetCornerStyle, ...).</summary>
    public class StyleInfo
    {
        internal StyleInfo()
        {
        }

        /// <summary>Colour of the marker on cells that carry a note (the stand-in has no notes).</summary>
        public Color NoteIndicatorColor { get; set; }

        /// <summary>Name of the named style this style inherits from.</summary>
        public string Parent { get; set; }
    }
}
