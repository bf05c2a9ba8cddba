/*
 * Edits a message note's text in a dialog, keeping the edit in the text box until OK. Save then
 * writes the text into the note, saves each context and sets the result; Cancel closes and leaves
 * the note unchanged.
 */
using System.Drawing;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Messaging
{
    /// <summary>
    /// The note editor: the note's text with OK and Cancel. OK saves the note through its context
    /// and the contexts above it to the database.
    /// </summary>
    public class FormMessageNote : PrmForm
    {
        private readonly MessageNote note;
        private readonly TextBox textNote;

        public FormMessageNote(MessageNote note)
        {
            this.note = note;
            Text = "Message Note";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(480, 320);
            textNote = new TextBox { Name = "textNote", Multiline = true, Dock = DockStyle.Fill, Text = note.Note };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Name = "buttonOK", Text = "OK" };
            // The OK button has no DialogResult of its own, so the dialog closes only when Save
            // sets it after every save has run.
            ok.Click += (sender, e) => Save();
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(textNote);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        private void Save()
        {
            note.Note = textNote.Text;
            // Saves go from the note's own context outward, so each parent saves after its child
            // context has saved.
            for (ObjectContext context = note.Context; context != null; context = context.Parent)
            {
                context.SaveChanges();
            }
            DialogResult = DialogResult.OK;
        }
    }
}
