// Stand-in for Crownwood DotNetMagic (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs).
namespace Crownwood.DotNetMagic.Common
{
    /// <summary>Drawing style of DotNetMagic controls; only IDE2005 is used.</summary>
    public enum VisualStyle
    {
        IDE2005
    }
}
