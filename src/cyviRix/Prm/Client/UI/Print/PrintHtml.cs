using Printing;

namespace cyviRix.Prm.Client.UI.Print
{
    /// <summary>Prints an HTML document (to the print sink).</summary>
    public class PrintHtml
    {
        /// <summary>Prints the HTML; with <paramref name="preview"/> the user would see it first.</summary>
        public void PrintHtmlString(string html, bool preview)
        {
            PrintSink.Print("HTML", html);
        }
    }
}
