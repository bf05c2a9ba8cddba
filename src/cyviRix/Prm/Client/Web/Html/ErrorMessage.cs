using System;
using System.Web;

namespace cyviRix.Prm.Client.Web.Html
{
    /// <summary>
    /// Errors shown in a page.
    /// </summary>
    public static class ErrorMessage
    {
        /// <summary>The exception with its inner exceptions and stack, as HTML.</summary>
        public static string FullExceptionAndStackHtml(Exception exception)
        {
            return "<div class='std' style='color:red'><b>" + HttpUtility.HtmlEncode(exception.Message) + "</b><pre>" + HttpUtility.HtmlEncode(exception.ToString()) + "</pre></div>";
        }
    }
}
