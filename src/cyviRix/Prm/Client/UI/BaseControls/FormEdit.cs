using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Neo.Core;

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
    }
}
