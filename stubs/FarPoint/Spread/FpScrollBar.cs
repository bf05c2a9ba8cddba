// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>Settings of one spread scroll bar (FpSpread.HorizontalScrollBar / VerticalScrollBar).</summary>
    public class FpScrollBar
    {
        internal FpScrollBar()
        {
        }

        public FpScrollBarButtonCollection Buttons { get; set; }
        public string Name { get; set; }
        public DefaultScrollBarRenderer Renderer { get; set; }
        public int TabIndex { get; set; }
    }
}
