using System;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>The navigation buttons of the desktop's tool strip.</summary>
    public static class ApplicationToolStrip
    {
        public static PrmToolStripButton StartPageButton(bool showText)
        {
            return Button("buttonStartPage", "Start Page", showText);
        }

        public static PrmToolStripButton ScheduleButton(bool showText)
        {
            return Button("buttonSchedule", "Schedule", showText);
        }

        public static PrmToolStripButton MessageCenterButton(bool showText)
        {
            return Button("buttonMessageCenter", "Message Center", showText);
        }

        public static PrmToolStripButton OnePageSummaryButton(bool showText, EventHandler click)
        {
            return Button("buttonOnePageSummary", "One Page Summary", showText, click);
        }

        private static PrmToolStripButton Button(string name, string text, bool showText, EventHandler click = null)
        {
            return new PrmToolStripButton(name, click) { Text = showText ? text : "", ToolTipText = text };
        }
    }
}
