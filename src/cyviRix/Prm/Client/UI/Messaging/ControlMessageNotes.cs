using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// The notes written on a message.
    /// </summary>
    public class ControlMessageNotes : PrmUserControl
    {
        /// <summary>
        /// Edits the note in a modal form; OK saves it into the note's context.
        /// </summary>
        public void OpenNoteEditForm(PrmDataObject note)
        {
            MessageNote messageNote = (MessageNote)note.EntityObject;
            using (var form = new PrmForm { Text = "Note" })
            {
                var text = new TextBox { Name = "textNote", Multiline = true, Dock = DockStyle.Fill, Text = messageNote.Note };
                var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(text);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    messageNote.Note = text.Text;
                    messageNote.Context.SaveChanges();
                }
            }
        }
    }
}
