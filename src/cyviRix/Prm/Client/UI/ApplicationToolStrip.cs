using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>
    /// The buttons of the application's toolbar. Each is named as the main menu item it stands
    /// for, so a click is passed on with MainMenu.ClickMenu(button.Name).
    /// </summary>
    public static class ApplicationToolStrip
    {
        public static PrmToolStripButton StartPageButton(bool showText)
        {
            return Button("menuStartPage", "Start Page", showText, null);
        }

        public static PrmToolStripButton ScheduleButton(bool showText)
        {
            return Button("menuSchedule", "Schedule", showText, ClickMainMenu);
        }

        public static PrmToolStripButton MessageCenterButton(bool showText)
        {
            return Button("menuMessageCenter", "Message Center", showText, null);
        }

        public static PrmToolStripButton OnePageSummaryButton(bool showText, EventHandler onClick)
        {
            return Button("menuOnePageSummary", "One Page Summary", showText, onClick);
        }

        private static PrmToolStripButton Button(string name, string text, bool showText, EventHandler onClick)
        {
            PrmToolStripButton button = new PrmToolStripButton(name, onClick);
            button.ToolTipText = text;
            button.Text = text;
            button.DisplayStyle = showText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
            return button;
        }

        /// <summary>Clicks the entry of the button's name in the main menu of the button's window.</summary>
        private static void ClickMainMenu(object sender, EventArgs e)
        {
            var item = (ToolStripItem)sender;
            Form form = item.Owner == null ? null : item.Owner.FindForm();
            MainMenu mainMenu = form is Desktop.FormDesktop ? ((Desktop.FormDesktop)form).MainMenu : form is PrmFormBrowser ? ((PrmFormBrowser)form).MainMenu : null;
            if (mainMenu != null)
            {
                mainMenu.ClickMenu(item.Name);
            }
        }
    }
}
