using System.Collections.Specialized;
using System.Web;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>The parameters of a query string ("a=1&amp;b=2", with or without the URL and "?" before it).</summary>
    public class URLQueryString
    {
        public URLQueryString(string queryString)
        {
            string query = queryString ?? "";
            int start = query.IndexOf('?');
            Parameters = HttpUtility.ParseQueryString(start < 0 ? query : query.Substring(start + 1));
        }

        /// <summary>The values by name; null for a name the query string lacks.</summary>
        public NameValueCollection Parameters { get; private set; }
    }
}
