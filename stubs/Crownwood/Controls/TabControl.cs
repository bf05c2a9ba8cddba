// Stand-in for Crownwood DotNetMagic (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, through PrmTabControl).
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// The DotNetMagic tab control, built on the WinForms TabControl: TabPages, SelectedIndex,
    /// SelectedTab and SelectedIndexChanged are the WinForms ones (TabPages.AddRange takes an array
    /// of DotNetMagic TabPages). TextTips shows the pages' ToolTip texts.
    /// </summary>
    public class TabControl : System.Windows.Forms.TabControl, ISupportInitialize
    {
        public new VisualAppearance Appearance { get; set; }

        public VisualStyle Style { get; set; }

        public BorderStyle BorderStyle { get; set; }

        public bool AllowDragReorder { get; set; }

        public bool IDE2005HeaderBorder { get; set; }

        public bool OfficeDockSides { get; set; }

        public bool ShowClose { get; set; }

        public bool ShowDropSelect { get; set; }

        public bool TextTips
        {
            get { return ShowToolTips; }
            set { ShowToolTips = value; }
        }

        /// <summary>Restores a layout from SaveConfiguration: selects the page of that name. Null or unknown names change nothing.</summary>
        public void LoadConfiguration(string configuration)
        {
            if (!string.IsNullOrEmpty(configuration) && TabPages.ContainsKey(configuration))
            {
                SelectedTab = TabPages[configuration];
            }
        }

        /// <summary>The layout as a string: the Name of the selected page.</summary>
        public string SaveConfiguration()
        {
            return SelectedTab != null ? SelectedTab.Name : "";
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
