// Stand-in for the embedded browser's rendering engine (the Internet Explorer WebBrowser control
// that PrmWebBrowser wraps; it cannot run under Mono). It is NOT a browser: it renders nothing and
// runs no JavaScript. It loads a page (a file, or a URL its host serves, such as the page
// protocol's ../Prm.Client/<type>.aspx) and keeps its text and URL, and it runs the one kind of
// page-script statement the client's pages use to reach the host, as script would:
// cyviRix.X.Y(args), cyviRix.X.Y (read) or cyviRix.X.Y = value (Y may be a dotted path), with string, number, true/false and
// null literals, handed to ObjectForScripting; document.body passes the page's body element (its
// DOM, parsed from the page's HTML), and a click on an element is handed to ElementClicked, which
// stands for the page's own script.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WebEngine
{
    /// <summary>
    /// Serves the host's own URLs: the content and its type, or null when the URL is not the host's.
    /// </summary>
    public delegate byte[] ResourceHandler(string url, out string contentType);

    /// <summary>
    /// The page view of the embedded browser.
    /// </summary>
    public class WebView : Control
    {
        private static readonly Regex Statement = new Regex(@"^\s*cyviRix\.(\w+)\.(\w+(?:\.\w+)*)\s*(?:\((.*)\)|=(.*?))?\s*;?\s*$", RegexOptions.Singleline);
        private static readonly Regex Literal = new Regex(@"\G\s*(?:'((?:[^'\\]|\\.)*)'|""((?:[^""\\]|\\.)*)""|(-?\d+(?:\.\d+)?)|(true|false|null)|(document\.body))\s*(?:,|$)");

        /// <summary>
        /// The object page script reaches as cyviRix (window.external).
        /// </summary>
        public IScriptObject ObjectForScripting { get; set; }

        /// <summary>
        /// The host's handler of its own URLs; tried before the file system.
        /// </summary>
        public ResourceHandler ResourceRequest { get; set; }

        /// <summary>
        /// The URL of the page loaded.
        /// </summary>
        public Uri Url { get; private set; }

        /// <summary>
        /// The content type of the page loaded ("text/html" for a file).
        /// </summary>
        public string DocumentType { get; private set; }

        /// <summary>
        /// The page's markup; setting it loads that markup as a page of its own (about:blank).
        /// </summary>
        public string DocumentText
        {
            get { return documentText; }
            set { Load(new Uri("about:blank"), value, "text/html"); }
        }

        private string documentText;

        /// <summary>
        /// The body of the page loaded, as the DOM the page's script and its handlers work on.
        /// </summary>
        public DomElement Body
        {
            get
            {
                if (body == null && DocumentType == "text/html")
                {
                    HtmlAgilityPack.HtmlNode document = DomParser.Parse(documentText);
                    body = new DomElement(this, document.Descendants("body").FirstOrDefault() ?? document);
                }
                return body;
            }
        }

        private DomElement body;

        /// <summary>
        /// Raised when an element of the page is clicked (the page script's click handler).
        /// </summary>
        public event Action<DomElement> ElementClicked;

        internal void OnElementClicked(DomElement element)
        {
            ElementClicked?.Invoke(element);
        }

        /// <summary>
        /// Raised when a page has been loaded.
        /// </summary>
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        /// <summary>
        /// Loads the page at <paramref name="url"/>: one the host serves, else a file (path or
        /// file: URL).
        /// </summary>
        public void Navigate(string url)
        {
            string contentType = null;
            byte[] content = ResourceRequest == null ? null : ResourceRequest(url, out contentType);
            if (content != null)
            {
                Load(new Uri(url, UriKind.RelativeOrAbsolute), Encoding.UTF8.GetString(content), contentType);
                return;
            }
            Uri file = new Uri(Path.GetFullPath(url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url));
            // A file: URL keeps its query string, as the page's script (and its host) read it.
            string query = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).Query : "";
            Load(new Uri(file.AbsoluteUri + query), File.ReadAllText(file.LocalPath), "text/html");
        }

        /// <summary>
        /// Runs a page-script statement cyviRix.X.Y(args), cyviRix.X.Y or cyviRix.X.Y = value
        /// through <see cref="ObjectForScripting"/>; the task gives the value of the statement.
        /// </summary>
        public Task<object> RunScript(string statement)
        {
            Match match = Statement.Match(statement);
            if (!match.Success)
            {
                throw new NotSupportedException("The stand-in engine runs only cyviRix.X.Y(...) statements: " + statement);
            }
            bool assign = match.Groups[4].Success;
            object[] args = ParseArguments(assign ? match.Groups[4].Value : match.Groups[3].Value);
            return ObjectForScripting.Invoke(match.Groups[1].Value, match.Groups[2].Value, args, assign);
        }

        private void Load(Uri url, string text, string contentType)
        {
            Url = url;
            Document = new WebDocument();
            documentText = text;
            DocumentType = contentType;
            body = null;
            DocumentCompleted?.Invoke(this, new WebBrowserDocumentCompletedEventArgs(url));
        }

        private object[] ParseArguments(string text)
        {
            List<object> args = new List<object>();
            int position = 0;
            while (position < text.Length && text.Substring(position).Trim().Length > 0)
            {
                Match match = Literal.Match(text, position);
                if (!match.Success)
                {
                    throw new NotSupportedException("Not a string, number, true/false or null literal: " + text.Substring(position));
                }
                if (match.Groups[1].Success || match.Groups[2].Success)
                {
                    args.Add(Regex.Unescape(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value));
                }
                else if (match.Groups[5].Success)
                {
                    args.Add(Body);
                }
                else if (match.Groups[3].Success)
                {
                    args.Add(double.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture));
                }
                else
                {
                    args.Add(match.Groups[4].Value == "null" ? null : (object)(match.Groups[4].Value == "true"));
                }
                position = match.Index + match.Length;
            }
            return args.ToArray();
        }

        /// <summary>
        /// The document of the page loaded; a new one with each page.
        /// </summary>
        public WebDocument Document { get; private set; }
    }
}
