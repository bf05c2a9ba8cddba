// Stand-in for Crownwood DotNetMagic (third-party; no package registry here serves it).
// This is NOT the real library: a small working replacement written only from the calls in src/
// (src/cyviRix/Prm/Client/PrmAboutBox.cs, through PrmTabPage).
using System.ComponentModel;
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// A page of the DotNetMagic TabControl, built on the WinForms TabPage. Title is the tab caption
    /// (TabPage.Text) and ToolTip its tool tip (TabPage.ToolTipText).
    /// </summary>
    public class TabPage : System.Windows.Forms.TabPage, ISupportInitialize
    {
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string ToolTip
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }

        /// <summary>Whether this page is the selected page of its TabControl; setting true selects it.</summary>
        public bool Selected
        {
            get
            {
                var tabControl = Parent as System.Windows.Forms.TabControl;
                return tabControl != null && tabControl.SelectedTab == this;
            }
            set
            {
                var tabControl = Parent as System.Windows.Forms.TabControl;
                if (value && tabControl != null)
                {
                    tabControl.SelectedTab = this;
                }
            }
        }

        // Tab colours for the selected and the inactive state; Color.Empty means the control's default.
        // The WinForms tab strip draws the tabs itself, so these are kept but not drawn.
        public Color InactiveBackColor { get; set; }
        public Color InactiveTextBackColor { get; set; }
        public Color InactiveTextColor { get; set; }
        public Color SelectBackColor { get; set; }
        public Color SelectTextBackColor { get; set; }
        public Color SelectTextColor { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
