// Stand-in for FarPoint Spread for Windows Forms (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, src/cyviRix/Prm/Client/Web/External/AppointmentClipboard.cs).
namespace FarPoint.Win.Spread.CellType
{
    /// <summary>
    /// Plain text cell type. No member of it is called in src; it exists so that the namespace
    /// FarPoint.Win.Spread.CellType, imported by AppointmentClipboard.cs, resolves. Every stand-in
    /// cell shows its value as text.
    /// </summary>
    public class TextCellType
    {
    }
}
