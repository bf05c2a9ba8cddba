using System.Drawing;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// A dialog that edits the business object it is given (in a <see cref="ControlEditDataObject"/>),
    /// with OK and Cancel; OK saves the object's context.
    /// </summary>
    public class FormEditDataObject : PrmDOForm
    {
        private readonly Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public FormEditDataObject(string title, PrmDataObject dataObject)
        {
            Text = title;
            Size = new Size(480, 400);
            StartPosition = FormStartPosition.CenterParent;
            DataObject = dataObject;
            EditControl = new ControlEditDataObject { Dock = DockStyle.Fill };
            EditControl.InitDOControl(dataObject);
            ToolStripContainer.ContentPanel.Controls.Add(EditControl);
            AddOKCancel(ok);
        }

        /// <summary>The business object edited.</summary>
        public PrmDataObject DataObject { get; private set; }

        /// <summary>The control that edits it.</summary>
        public ControlEditDataObject EditControl { get; private set; }

        /// <summary>OK saves the object's context (into its parent, for a child context).</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && DataObject.ObjectContext != null)
            {
                DataObject.ObjectContext.SaveChanges(true);
            }
            base.OnFormClosing(e);
        }

        /// <summary>True when the object is only shown: its values cannot be changed and OK is not offered.</summary>
        public bool IsReadOnly
        {
            get { return EditControl.ReadOnly; }
            set
            {
                EditControl.ReadOnly = value;
                ok.Visible = !value;
            }
        }
    }
}
