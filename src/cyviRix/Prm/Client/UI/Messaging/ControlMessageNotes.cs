using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External.Messaging;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// The notes of a message: a page (script handler <see cref="MessageNotes"/>) that lists them
    /// and edits one, and the button that adds a note.
    /// </summary>
    public class ControlMessageNotes : PrmUserControl
    {
        private readonly PrmWebBrowser webBrowser;

        private readonly Button buttonNote;

        public ControlMessageNotes()
        {
            webBrowser = new PrmWebBrowser { Name = "webBrowser", Dock = DockStyle.Fill };
            buttonNote = new Button { Name = "buttonNote", Text = "Add Note", Dock = DockStyle.Top };
            Controls.Add(webBrowser);
            Controls.Add(buttonNote);
        }

        /// <summary>The message whose notes are shown.</summary>
        public BusinessObject.Message MessageObject { get; set; }

        /// <summary>The browser showing the notes page.</summary>
        public PrmWebBrowser WebBrowser
        {
            get { return webBrowser; }
        }

        /// <summary>Creates the page's handler for <paramref name="form"/> and lets the note button add notes through it.</summary>
        public void AddHandlers(PrmDOForm form)
        {
            MessageNotes handler = new MessageNotes(form, webBrowser);
            webBrowser.AddExternalHandler(handler);
            buttonNote.Click += handler.buttonNote_Click;
        }

        /// <summary>Opens the note in the note editor, which saves it on OK.</summary>
        public void OpenNoteEditForm(PrmDataObject note)
        {
            using (FormMessageNote form = new FormMessageNote((MessageNote)note.GO))
            {
                form.ShowDialog(FindForm());
            }
        }

        /// <summary>
        /// The note as HTML (see <see cref="MessageNote.GetNoteHTML"/>): its link calls
        /// <paramref name="editFunction"/>, else <paramref name="handlerEditFunction"/>; the row
        /// takes <paramref name="rowAttributes"/>.
        /// </summary>
        public static string GenerateMessageNoteHtml(MessageNote note, string editFunction, string rowAttributes, string handlerEditFunction)
        {
            return note.GetNoteHTML(editFunction ?? handlerEditFunction, rowAttributes);
        }
    }
}
