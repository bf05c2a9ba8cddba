using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>Edits the name of the user's default accounts-receivable batch for this session.</summary>
    public class ControlARBatchDefault : UserControl
    {
        private readonly TextBox textBatch = new TextBox { Dock = DockStyle.Top };

        public ControlARBatchDefault()
        {
            textBatch.Text = DefaultBatch ?? "";
            Controls.Add(textBatch);
            Controls.Add(new Label { Text = "Default batch:", Dock = DockStyle.Top });
        }

        /// <summary>The default batch chosen in this session; null until one is chosen.</summary>
        public static string DefaultBatch { get; private set; }

        public static void ShowARBatchDefault(IWin32Window owner)
        {
            var control = new ControlARBatchDefault();
            using (var form = new FormEdit("Default Batch", Guid.Empty, control))
            {
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    DefaultBatch = control.textBatch.Text;
                }
            }
        }
    }
}
