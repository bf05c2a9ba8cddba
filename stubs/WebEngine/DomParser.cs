// Stand-in for the embedded browser's rendering engine: parses HTML into the tree Internet
// Explorer builds from it. HtmlAgilityPack parses; then "/>" on an element that is not void is
// ignored (the element stays open, as HTML has it) and the rows directly in a table are put in a
// TBODY.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace WebEngine
{
    /// <summary>Parses page markup into a DOM tree.</summary>
    internal static class DomParser
    {
        private static readonly string[] VoidElements = { "img", "input", "br", "col", "hr", "meta", "link" };
        private static readonly Regex SelfClosed = new Regex(@"<(\w+)(\s[^<>]*?)?\s*/>");

        /// <summary>The document node holding the parsed markup.</summary>
        public static HtmlNode Parse(string html)
        {
            string markup = SelfClosed.Replace(html ?? string.Empty, m => IsVoid(m.Groups[1].Value) ? m.Value : "<" + m.Groups[1].Value + m.Groups[2].Value + ">");
            var document = new HtmlDocument();
            document.LoadHtml(markup);
            foreach (HtmlNode table in document.DocumentNode.Descendants("table").ToArray())
            {
                HtmlNode[] rows = table.ChildNodes.Where(n => n.Name == "tr").ToArray();
                if (rows.Length > 0)
                {
                    HtmlNode body = document.CreateElement("tbody");
                    table.InsertBefore(body, rows[0]);
                    foreach (HtmlNode row in rows)
                    {
                        table.RemoveChild(row);
                        body.AppendChild(row);
                    }
                }
            }
            return document.DocumentNode;
        }

        public static bool IsVoid(string tag)
        {
            return VoidElements.Contains(tag, StringComparer.OrdinalIgnoreCase);
        }
    }
}
