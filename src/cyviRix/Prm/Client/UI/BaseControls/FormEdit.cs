using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A dialog that hosts an edit control for one record, with OK and Cancel.</summary>
    public class FormEdit : PrmDOForm
    {
        public FormEdit(string title, Guid recordUid, Control editControl)
        {
            Text = title;
            RecordUid = recordUid;
            PrmDOUserControl = editControl as PrmDOUserControl;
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

        public Guid RecordUid { get; private set; }

        /// <summary>True when the record is being created rather than changed.</summary>
        public bool IsNew { get; set; }

        /// <summary>The edit control, when it is a data object control (else null).</summary>
        public PrmDOUserControl PrmDOUserControl { get; private set; }

        /// <summary>
        /// The dialog editing the data object in the control (a PrmDOUserControl, which works in the
        /// object's context); OK saves it.
        /// </summary>
        public FormEdit(string title, IPrmDataObject data, Control editControl)
            : this(title, data.GO == null ? Guid.Empty : data.GO.Row[0] as Guid? ?? Guid.Empty, editControl)
        {
            PrmDOUserControl = editControl as PrmDOUserControl;
            if (PrmDOUserControl != null)
            {
                if (data.GO != null)
                {
                    PrmDOUserControl.ObjectContext = data.GO.Context;
                }
                PrmDOUserControl.InitDOControl(data);
            }
            FormClosing += (s, e) => e.Cancel = DialogResult == DialogResult.OK && PrmDOUserControl != null && !PrmDOUserControl.SaveData(false);
            FormClosed += (s, e) => { if (PrmDOUserControl != null) PrmDOUserControl.ObjectContext = null; };
        }

        /// <summary>True when the record is only shown: OK is not offered.</summary>
        public bool IsReadOnly
        {
            get { return !((Button)AcceptButton).Visible; }
            set
            {
                ((Button)AcceptButton).Visible = !value;
                if (PrmDOUserControl is ControlEditDataObject)
                {
                    ((ControlEditDataObject)PrmDOUserControl).ReadOnly = value;
                }
            }
        }

        /// <summary>True when the user may resize the dialog.</summary>
        public bool IsResizable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable; }
            set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog; }
        }

        /// <summary>True when the caption stays the title given.</summary>
        public bool DontModifyCaption { get; set; }

        /// <summary>The help topic of the dialog.</summary>
        public string HelpName { get; set; }

        /// <summary>The record the dialog edits.</summary>
        public Guid Guid
        {
            get { return RecordUid; }
        }

        /// <summary>The object the edit control edits, once loaded.</summary>
        public EntityObject DataObject { get; private set; }

        /// <summary>
        /// Loads the record <paramref name="uid"/> of <paramref name="type"/> into the edit
        /// control's context and hands it to the control; OK then saves it.
        /// </summary>
        public void LoadDataObject(object parentObject, Type type, Guid uid)
        {
            PrmDOUserControl control = Controls.OfType<PrmDOUserControl>().Single();
            DataObject = control.ObjectContext.GetObjectFromTable(ObjectContext.EntityMapFactory.GetMap(type, true).TableName, uid);
            control.LoadDataObject(DataObject);
            AcceptButton.DialogResult = DialogResult.None;
            ((Button)AcceptButton).Click += (sender, e) =>
            {
                if (control.SaveData(false))
                {
                    DialogResult = DialogResult.OK;
                }
            };
        }

        /// <summary>The dialog editing the data object; <paramref name="isNew"/> tells a new record.</summary>
        public FormEdit(string title, IPrmDataObject data, Control editControl, bool isNew)
            : this(title, data, editControl)
        {
            IsNew = isNew;
        }
    }
}
