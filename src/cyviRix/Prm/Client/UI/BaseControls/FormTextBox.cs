/*
 * A fixed-size dialog asking for one line of text under a label, with OK and Cancel. OK's enabled
 * state is recomputed by UpdateOK on every text change and whenever InputRequired is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A dialog that asks for one line of text.</summary>
    public class FormTextBox : PrmForm
    {
        private readonly Label label = new Label { Name = "label", Dock = DockStyle.Top, Height = 36 };
        private readonly TextBox textBox = new TextBox { Name = "textBox", Dock = DockStyle.Top };
        private readonly Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
        private bool inputRequired;

        public FormTextBox()
        {
            Size = new Size(420, 160);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // The text box is added before the label so that, both docked to the top, the label is
            // laid out above it.
            ToolStripContainer.ContentPanel.Controls.Add(textBox);
            ToolStripContainer.ContentPanel.Controls.Add(label);
            AddOKCancel(ok);
            textBox.TextChanged += (sender, e) => UpdateOK();
        }

        /// <summary>What the user is asked for.</summary>
        public string InputLabel
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        /// <summary>The text: the one shown at first, then the one entered.</summary>
        public string InputText
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        /// <summary>True when OK needs some text.</summary>
        public bool InputRequired
        {
            get { return inputRequired; }
            set
            {
                inputRequired = value;
                // Refresh OK now, since the text may never change afterwards.
                UpdateOK();
            }
        }

        private void UpdateOK()
        {
            // With InputRequired true, "   " trims to length 0 and disables OK; with it false, OK
            // is always enabled.
            ok.Enabled = !inputRequired || textBox.Text.Trim().Length > 0;
        }
    }
}
