using System.Text;

namespace cyviRix.Prm.Client.UI.Print
{
    /// <summary>Prints stored documents.</summary>
    public class PrintUtilities
    {
        /// <summary>Prints the document's content (text or HTML) under its name.</summary>
        public void PrintDocument(string documentName, byte[] content)
        {
            Printing.PrintSink.Print(documentName, Encoding.UTF8.GetString(content));
        }
    }
}
