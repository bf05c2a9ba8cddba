// Stand-in for TX Text Control (third-party; no package registry here serves it).
// This is NOT the real library: only what src/ calls, written from those calls
// (src/cyviRix/Prm/Client/Web/External/VisitPrintouts.cs, through IPrmTextControl.EditMode).
namespace TXTextControl
{
    /// <summary>Whether the user may edit or only read (and select) the text of a text control.</summary>
    public enum EditMode
    {
        ReadAndSelect,
        ReadOnly
    }
}
