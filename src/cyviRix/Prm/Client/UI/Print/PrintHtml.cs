using Printing;

namespace cyviRix.Prm.Client.UI.Print
{
    /// <summary>Prints HTML pages (to the print sink).</summary>
    public class PrintHtml
    {
        /// <summary>Prints the page; true once the print job is sent. <paramref name="preview"/> is not offered: the job goes straight out.</summary>
        public bool PrintHtmlString(string html, bool preview)
        {
            PrintSink.Print("HTML page", html);
            return true;
        }
    }
}
