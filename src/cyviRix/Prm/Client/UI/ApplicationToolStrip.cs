using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>
    /// The buttons the desktop's tool strips share. Each button is named after the desktop's menu
    /// item it stands for; a wired button clicks that item of its desktop's main menu.
    /// </summary>
    public static class ApplicationToolStrip
    {
        /// <summary>The Start Page button; <paramref name="wired"/>: clicking it brings the desktop's start page forward.</summary>
        public static ToolStripButton StartPageButton(bool wired)
        {
            return MenuButton("StartPageButton", "Start Page", wired);
        }

        private static ToolStripButton MenuButton(string name, string text, bool wired)
        {
            PrmToolStripButton button = new PrmToolStripButton(name, null) { Text = text, DisplayStyle = ToolStripItemDisplayStyle.Text };
            if (wired)
            {
                button.Click += (sender, e) => (button.Owner?.FindForm() as FormDesktop)?.MainMenu.ClickMenu(name);
            }
            return button;
        }
    }
}
