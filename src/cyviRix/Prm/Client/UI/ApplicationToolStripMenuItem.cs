using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>The menu items the desktop's lists offer on a row, for the form they work for and the row's patient.</summary>
    public class ApplicationToolStripMenuItem
    {
        public ApplicationToolStripMenuItem(PrmDOForm parentForm, Guid patientUid)
        {
        }

        /// <summary>"Process Message": opens the message in the message form.</summary>
        public ToolStripItem ProcessMessage(Guid messageUid, Guid messageTypeUid)
        {
            return new PrmToolStripMenuItem("Process Message", (sender, e) => PrmForm.StartThreadedForm("cyviRix.Prm.Client.UI.Messaging.FormMessage", messageUid));
        }
    }
}
