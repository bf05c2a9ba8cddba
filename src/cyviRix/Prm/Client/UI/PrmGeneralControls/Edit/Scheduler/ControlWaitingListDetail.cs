/*
 * Edits one waiting-list entry, the data object's GO. OnLoad copies its notes and inactive flag
 * into the text box and check box, SaveData copies them back before the base save, and Delete
 * deletes the entry and saves at once.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler
{
    /// <summary>
    /// The editor of a waiting-list entry: its notes and whether it is done with; Delete removes the entry.
    /// </summary>
    public class ControlWaitingListDetail : PrmDOUserControl
    {
        private readonly TextBox notes = new TextBox { Name = "notes", Dock = DockStyle.Top };
        private readonly CheckBox inactive = new CheckBox { Name = "inactive", Text = "Inactive", Dock = DockStyle.Top };
        private readonly Button delete = new Button { Name = "delete", Text = "Delete", Dock = DockStyle.Top };

        public ControlWaitingListDetail()
        {
            // Controls docked Top stack with the last added at the top, so this order shows notes,
            // then the check box, then Delete.
            Controls.Add(delete);
            Controls.Add(inactive);
            Controls.Add(notes);
            delete.Click += Delete_Click;
        }

        private RelWaitingListWaitingListDetail Detail
        {
            get { return (RelWaitingListWaitingListDetail)DataObject.GO; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            notes.Text = Detail.Notes;
            inactive.Checked = Detail.Inactive;
        }

        public override bool SaveData(bool refresh)
        {
            Detail.Notes = notes.Text;
            Detail.Inactive = inactive.Checked;
            return base.SaveData(refresh);
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            Detail.Delete();
            // Calls the base save directly, so the edited notes and flag are not copied onto the
            // deleted entry first; only a successful save closes the form, with Abort rather than
            // OK or Cancel.
            if (base.SaveData(false))
            {
                FindForm().DialogResult = DialogResult.Abort;
            }
        }
    }
}
