using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using Neo.Core;

namespace cyviRix.Prm.WebBrowser.Protocol
{
    /// <summary>
    /// The browser's page protocol: a URL ../&lt;assembly&gt;/&lt;full type name&gt;.aspx?query (with / or \,
    /// e.g. ../Prm.Client/cyviRix.Prm.Client.Web.PageHandlers.RtfInk.aspx?Uid=...) names an
    /// <see cref="ICyviRixPage"/> class; it is created and asked for the content.
    /// </summary>
    public static class CyviRixProtocol
    {
        /// <summary>
        /// The content of the page <paramref name="url"/> names, asked in
        /// <paramref name="context"/>, and its content type (null when the page sets none); null
        /// when the URL names no .aspx page.
        /// </summary>
        public static byte[] Request(string url, ObjectContext context, out string contentType)
        {
            contentType = null;
            url = url.Replace('\\', '/');
            string[] parts = url.Split(new[] { '?' }, 2);
            string[] segments = parts[0].Split('/');
            string page = segments[segments.Length - 1];
            if (segments.Length < 2 || !page.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            Assembly assembly = Assembly.Load(segments[segments.Length - 2]);
            Type type = assembly.GetType(page.Substring(0, page.Length - ".aspx".Length), true);
            if (!typeof(ICyviRixPage).IsAssignableFrom(type))
            {
                throw new ArgumentException("'" + type.FullName + "' is not a page of the page protocol.", "url");
            }
            PageResponse response = new PageResponse();
            ((ICyviRixPage)Activator.CreateInstance(type)).Request(new PageRequest(url, parts.Length > 1 ? parts[1] : "", context), response);
            contentType = response.ContentType;
            return response.Content.ToArray();
        }

        private class PageRequest : ICyviRixRequest
        {
            public PageRequest(string url, string query, ObjectContext context)
            {
                Url = new Uri(url, UriKind.RelativeOrAbsolute);
                QueryString = HttpUtility.ParseQueryString(query);
                ObjectContext = context;
            }

            public NameValueCollection QueryString { get; private set; }

            public ObjectContext ObjectContext { get; private set; }

            public Uri Url { get; private set; }
        }

        private class PageResponse : ICyviRixResponse
        {
            public readonly MemoryStream Content = new MemoryStream();

            public string ContentType { get; set; }

            public void BinaryWrite(byte[] buffer)
            {
                Content.Write(buffer, 0, buffer.Length);
            }

            public void Write(string text)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                Content.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
