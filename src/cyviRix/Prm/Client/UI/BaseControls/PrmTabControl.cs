namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The client's tab control (DotNetMagic), which can save and restore its layout.</summary>
    public class PrmTabControl : Crownwood.DotNetMagic.Controls.TabControl
    {
    }
}
