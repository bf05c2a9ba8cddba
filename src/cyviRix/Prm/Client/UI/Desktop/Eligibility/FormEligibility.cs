using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Desktop.Eligibility
{
    /// <summary>
    /// The eligibility check of an account's insurance (the clearing house is not part of this
    /// fragment): Check closes the dialog as done (OK), Cancel as not done.
    /// </summary>
    public class FormEligibility : PrmDOForm
    {
        public FormEligibility(Guid accountUid)
        {
            AccountUid = accountUid;
            Name = "FormEligibility";
            Text = "Eligibility";
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var check = new Button { Name = "buttonCheck", Text = "Check", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(check);
            toolStripContainer.ContentPanel.Controls.Add(buttons);
            AcceptButton = check;
            CancelButton = cancel;
        }

        public Guid AccountUid { get; private set; }
    }
}
