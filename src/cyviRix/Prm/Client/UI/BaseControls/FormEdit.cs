using System;
using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A dialog that hosts an edit control for one record, with OK and Cancel.</summary>
    public class FormEdit : PrmDOForm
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
            var ok = new PrmButton(new System.ComponentModel.Container()) { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(editControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The dialog editing the data object in the control (a PrmDOUserControl, which works in the
        /// object's context); OK saves it.
        /// </summary>
        public FormEdit(string title, PrmDataObject data, Control editControl)
            : this(title, Guid.Empty, editControl)
        {
            PrmDOUserControl = editControl as PrmDOUserControl;
            if (PrmDOUserControl != null)
            {
                PrmDOUserControl.ObjectContext = data.GO.Context;
                PrmDOUserControl.DataObject = data;
            }
            FormClosing += (s, e) => e.Cancel = DialogResult == DialogResult.OK && PrmDOUserControl != null && !PrmDOUserControl.SaveData(false);
            FormClosed += (s, e) => { if (PrmDOUserControl != null) PrmDOUserControl.ObjectContext = null; };
        }

        /// <summary>The dialog editing the data object; <paramref name="isNew"/> tells a new record.</summary>
        public FormEdit(string title, PrmDataObject data, Control editControl, bool isNew)
            : this(title, data, editControl)
        {
            IsNew = isNew;
        }

        public Guid RecordUid { get; private set; }

        /// <summary>True when the record is being created rather than changed.</summary>
        public bool IsNew { get; set; }

        /// <summary>The edit control, when it edits a data object.</summary>
        public PrmDOUserControl PrmDOUserControl { get; private set; }
    }
}
