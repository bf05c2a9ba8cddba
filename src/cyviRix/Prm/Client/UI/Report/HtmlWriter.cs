using System.Net;

namespace cyviRix.Prm.Client.UI.Report
{
    /// <summary>Writes text into the HTML of reports and pages.</summary>
    public class HtmlWriter
    {
        /// <summary>The text with the characters HTML gives meaning to encoded.</summary>
        public string HTMLEncode(string text)
        {
            return WebUtility.HtmlEncode(text);
        }
    }
}
