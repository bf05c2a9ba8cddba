// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
namespace FarPoint.Win.Spread
{
    /// <summary>Renderer for a scroll bar; held by FpScrollBar.Renderer, the grid draws its own scroll bars.</summary>
    public class DefaultScrollBarRenderer
    {
    }
}
