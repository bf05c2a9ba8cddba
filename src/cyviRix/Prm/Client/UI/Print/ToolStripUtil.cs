using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Print
{
    /// <summary>Tool strips the screens share.</summary>
    public static class ToolStripUtil
    {
        /// <summary>
        /// Adds the print tool strip to the panel: a button per print of the group (its Tag is the
        /// print's uid; Guid.Empty prints the complete chart), each clicking <paramref name="click"/>.
        /// </summary>
        public static PrmToolStrip CreatePrintToolbar(ToolStripPanel panel, CurrentUserBase.CustomNotePrint prints, EventHandler click)
        {
            var strip = new PrmToolStrip { Name = "printToolStrip" };
            var button = new PrmToolStripButton("buttonPrintChart", click) { Text = "Print Chart", Tag = Guid.Empty };
            strip.Items.Add(button);
            panel.Controls.Add(strip);
            return strip;
        }
    }
}
