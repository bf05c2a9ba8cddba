namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A page of <see cref="PrmTabControl"/>.</summary>
    public class PrmTabPage : Crownwood.DotNetMagic.Controls.TabPage
    {
    }
}
