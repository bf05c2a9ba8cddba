using System.Drawing.Printing;
using Printing;

namespace cyviRix.Prm.Client.UI.Print
{
    /// <summary>Prints an HTML document on a printer the user chooses.</summary>
    public class PrintHtml
    {
        /// <summary>The printer to print on.</summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>The printer for the print run (the default printer).</summary>
        public PrinterSettings choosePrinter(object owner)
        {
            return new PrinterSettings();
        }

        /// <summary>Prints the HTML.</summary>
        public bool PrintHtmlString(string html, bool preview)
        {
            Printing.PrintSink.Print(preview ? "HTML preview" : "HTML", html);
            return true;
        }
    }
}
