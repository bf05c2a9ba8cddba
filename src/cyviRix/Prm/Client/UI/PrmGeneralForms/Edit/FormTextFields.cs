using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>
    /// A plain dialog of labelled text fields with OK and Cancel; OK saves through <see cref="Save"/>.
    /// </summary>
    public abstract class FormTextFields : PrmDOForm
    {
        private readonly TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
        private readonly Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };

        protected FormTextFields(string title, int height)
        {
            Text = title;
            Size = new Size(400, height);
            StartPosition = FormStartPosition.CenterParent;
            ToolStripContainer.ContentPanel.Controls.Add(fields);
            AddOKCancel(ok);
        }

        /// <summary>True when the record is only shown.</summary>
        public bool IsReadOnly
        {
            get { return !ok.Visible; }
            set
            {
                ok.Visible = !value;
                foreach (TextBox textBox in fields.Controls.OfType<TextBox>())
                {
                    textBox.ReadOnly = value;
                }
            }
        }

        /// <summary>Adds a field named <paramref name="name"/> under the label given, holding <paramref name="text"/>.</summary>
        protected TextBox AddField(string label, string name, string text)
        {
            var textBox = new TextBox { Name = name, Width = 240, Text = text };
            fields.Controls.Add(new Label { Text = label, AutoSize = true });
            fields.Controls.Add(textBox);
            return textBox;
        }

        /// <summary>Saves the fields into the record (on OK).</summary>
        protected abstract void Save();

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                Save();
            }
            base.OnFormClosing(e);
        }
    }
}
