using System;

namespace cyviRix.Framework.RTF
{
    /// <summary>
    /// Reads RTF notes. Handwriting is kept in a note as hidden text (\v ... \v0) that starts with
    /// "InkStream:" followed by the ink's bytes in Base64 and, when the ink is drawn over a graphic
    /// note (a background image), ";" and that note's uid. The hidden text ends at the next control
    /// word or group ("\" or "}").
    /// </summary>
    public static class RTF
    {
        private const string InkMarker = "InkStream:";

        /// <summary>
        /// Takes the handwriting out of an RTF note: the ink, the graphic note it is drawn on
        /// (Guid.Empty when none) and the whole hidden ink text. False when the note holds no ink.
        /// </summary>
        public static bool GetInkFromRtf(string rtf, ref byte[] ink, ref Guid graphicNoteUid, ref string inkText)
        {
            int start = rtf == null ? -1 : rtf.IndexOf(InkMarker, StringComparison.Ordinal);
            if (start < 0)
            {
                return false;
            }
            int end = rtf.IndexOfAny(new[] { '\\', '}' }, start);
            inkText = (end < 0 ? rtf.Substring(start) : rtf.Substring(start, end - start)).Trim();
            string[] parts = inkText.Substring(InkMarker.Length).Split(';');
            ink = Convert.FromBase64String(parts[0]);
            graphicNoteUid = parts.Length > 1 ? new Guid(parts[1]) : Guid.Empty;
            return true;
        }

        /// <summary>
        /// The text of an RTF document as HTML: paragraphs and line breaks become &lt;br/&gt;,
        /// bold, italic and underline are kept; destinations (font and colour tables, pictures,
        /// "\*" groups) and hidden text are left out.
        /// </summary>
        public static string Rtf2html(string rtf)
        {
            var html = new System.Text.StringBuilder();
            var skip = new System.Collections.Generic.Stack<bool>();
            bool skipping = false, hidden = false;
            string[] destinations = { "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable" };
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') { skip.Push(skipping); continue; }
                if (c == '}') { skipping = skip.Count > 0 && skip.Pop(); continue; }
                if (c == '\\')
                {
                    var word = System.Text.RegularExpressions.Regex.Match(rtf.Substring(i + 1), @"^(?:([a-z]+)(-?\d+)? ?|'([0-9a-fA-F]{2})|(.))");
                    i += word.Length;
                    string name = word.Groups[1].Value;
                    bool off = word.Groups[2].Value == "0";
                    if (word.Groups[3].Success) { if (!skipping && !hidden) html.Append(System.Net.WebUtility.HtmlEncode(((char)Convert.ToInt32(word.Groups[3].Value, 16)).ToString())); continue; }
                    if (word.Groups[4].Success)
                    {
                        if (word.Groups[4].Value == "*") skipping = true;
                        else if (!skipping && !hidden && "\\{}".Contains(word.Groups[4].Value)) html.Append(word.Groups[4].Value);
                        continue;
                    }
                    if (Array.IndexOf(destinations, name) >= 0) skipping = true;
                    if (skipping) continue;
                    if (name == "v") hidden = !off;
                    else if (name == "par" || name == "line") html.Append("<br/>");
                    else if (name == "tab") html.Append("&#9;");
                    else if (name == "b" || name == "i" || name == "ul") html.Append(off ? "</" + name[0] + ">" : "<" + name[0] + ">");
                    else if (name == "ulnone") html.Append("</u>");
                    else if (name == "u" && word.Groups[2].Success) html.Append((char)int.Parse(word.Groups[2].Value));
                    continue;
                }
                if (!skipping && !hidden && c != '\r' && c != '\n') html.Append(System.Net.WebUtility.HtmlEncode(c.ToString()));
            }
            return html.ToString();
        }
    }
}
