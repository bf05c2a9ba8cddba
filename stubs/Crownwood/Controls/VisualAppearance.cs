// Stand-in for Crownwood DotNetMagic (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>How a TabControl presents its pages; only MultiDocument is used.</summary>
    public enum VisualAppearance
    {
        MultiDocument
    }
}
