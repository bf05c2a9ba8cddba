using System.Net;

namespace cyviRix.Prm.Client.UI.Report
{
    /// <summary>Writes text into report and page HTML.</summary>
    public class HtmlWriter
    {
        /// <summary>The text with the characters HTML gives a meaning to encoded.</summary>
        public string HTMLEncode(string text)
        {
            return WebUtility.HtmlEncode(text);
        }
    }
}
