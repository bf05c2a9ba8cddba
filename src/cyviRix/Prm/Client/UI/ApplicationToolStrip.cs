using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>
    /// The buttons of the application's tool strips; each clicks the main menu entry of its name.
    /// </summary>
    public static class ApplicationToolStrip
    {
        /// <summary>The button that opens the schedule.</summary>
        public static PrmToolStripButton ScheduleButton(bool showText)
        {
            return new PrmToolStripButton("Schedule", ClickMainMenu) { Text = showText ? "Schedule" : string.Empty, ToolTipText = "Schedule" };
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
