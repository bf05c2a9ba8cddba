using System;
using System.Collections.Specialized;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>The query string parameters of a page's URL.</summary>
    public class URLQueryString
    {
        public URLQueryString(string url)
        {
            Parameters = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            int start = url == null ? -1 : url.IndexOf('?');
            if (start < 0)
            {
                return;
            }
            string query = url.Substring(start + 1);
            int fragment = query.IndexOf('#');
            if (fragment >= 0)
            {
                query = query.Substring(0, fragment);
            }
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? "" : pair.Substring(equals + 1);
                Parameters.Add(Uri.UnescapeDataString(name.Replace('+', ' ')), Uri.UnescapeDataString(value.Replace('+', ' ')));
            }
        }

        /// <summary>The parameters by name (case-insensitive); a missing one is null.</summary>
        public NameValueCollection Parameters { get; private set; }
    }
}
