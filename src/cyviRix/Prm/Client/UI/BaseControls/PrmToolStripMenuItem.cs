using System;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A menu item of the client's menus; its name is its text.</summary>
    public class PrmToolStripMenuItem : ToolStripMenuItem
    {
        public PrmToolStripMenuItem(string text)
            : base(text)
        {
            Name = text;
        }

        public PrmToolStripMenuItem(string text, EventHandler onClick)
            : base(text, null, onClick)
        {
            Name = text;
        }
    }
}
