using System;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A dialog that hosts an edit control for one record, with OK and Cancel.</summary>
    public class FormEdit : PrmForm
    {
        public FormEdit(string title, Guid recordUid, Control editControl)
        {
            Text = title;
            RecordUid = recordUid;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(480, 360);
            editControl.Dock = DockStyle.Fill;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(editControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public Guid RecordUid { get; private set; }

        /// <summary>True when the record is being created rather than changed.</summary>
        public bool IsNew { get; set; }

        /// <summary>The edit control the dialog hosts, when it is a data-object control; else null.</summary>
        public PrmDOUserControl PrmDOUserControl
        {
            get
            {
                foreach (Control control in Controls)
                {
                    if (control is PrmDOUserControl)
                    {
                        return (PrmDOUserControl)control;
                    }
                }
                return null;
            }
        }
    }
}
