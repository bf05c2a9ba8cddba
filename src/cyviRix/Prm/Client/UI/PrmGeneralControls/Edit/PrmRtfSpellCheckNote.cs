using System;
using System.Windows.Forms;
using cyviRix.Framework.RTF;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>
    /// Edits the text of a note kept as RTF. Handwriting in the note is kept as it was (the RTF
    /// that carries it is written back in front of the text).
    /// </summary>
    public class PrmRtfSpellCheckNote : PrmDOUserControl
    {
        private readonly TextBox textBox = new TextBox { Name = "textBox", Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private string rtfPrefix = "";

        public PrmRtfSpellCheckNote()
        {
            Controls.Add(textBox);
        }

        /// <summary>A note dialog with this control, working in <paramref name="context"/>.</summary>
        public static FormEdit GetFormEdit(string caption, ObjectContext context, string listTable, string noteContext)
        {
            var control = new PrmRtfSpellCheckNote { ObjectContext = context };
            return new FormEdit(caption, new PrmDataObject(null), control);
        }

        /// <summary>True when the note is edited as rich text; a plain text box otherwise.</summary>
        public bool UseRichTextBox { get; set; }

        /// <summary>Shows the text (RTF or plain) with nothing in front of it.</summary>
        public void SetText(string text, ObjectContext context)
        {
            rtfPrefix = "";
            textBox.Text = RTF.Rtf2Text(text) ?? "";
        }

        /// <summary>Shows the RTF note's text; <paramref name="prefix"/> (with its handwriting) goes back in front of it.</summary>
        public void SetText(string rtf, string prefix, ObjectContext context)
        {
            rtfPrefix = RTF.isRtfInk(prefix) ? prefix : "";
            textBox.Text = RTF.Rtf2Text(rtf) ?? "";
        }

        /// <summary>The note as RTF.</summary>
        public string GetText(bool forPrinting)
        {
            string text = textBox.Text.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace(Environment.NewLine, "\\par ");
            string ink = rtfPrefix.Length == 0 ? "" : "{\\v " + rtfPrefix.Substring(rtfPrefix.IndexOf("InkStream:", StringComparison.Ordinal)) + "}";
            return "{\\rtf1\\ansi " + ink + text + "}";
        }
    }
}
