using System.Windows.Forms;
using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The client's rich text control: it holds a document's text and prints it. The text
    /// rendering engine behind it is not part of this build, so the text is printed as it stands.
    /// </summary>
    public class PrmTXTextControl : UserControl, IPrmTextControl
    {
        /// <summary>Whether the user may edit or only read the document.</summary>
        public TXTextControl.EditMode EditMode { get; set; }

        public void Print(string documentName)
        {
            Printing.PrintSink.Print(documentName, Text);
        }
    }
}
