using System;
using System.Text.RegularExpressions;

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
        /// True when the note holds handwriting.
        /// </summary>
        public static bool isRtfInk(string rtf)
        {
            return rtf != null && rtf.IndexOf(InkMarker, StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// The plain text of an RTF note: destination groups ({\* ...}, font and colour tables,
        /// pictures) and hidden text are dropped, \par and \line become line breaks, other control
        /// words and braces are removed. Text that is not RTF is returned as it is.
        /// </summary>
        public static string Rtf2Text(string rtf)
        {
            if (rtf == null || !rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
            {
                return rtf;
            }
            string text = rtf.Replace("\\\\", "\\u92?").Replace("\\{", "\\u123?").Replace("\\}", "\\u125?").Replace("\r", "").Replace("\n", "");
            string before;
            do
            {
                before = text;
                text = Regex.Replace(text, @"\{\\(\*|fonttbl|colortbl|stylesheet|pict)([^{}]|\{[^{}]*\})*\}", "");
            }
            while (text != before);
            text = Regex.Replace(text, @"\\v(?![a-z0-9]).*?\\v0 ?", "");
            text = Regex.Replace(text, @"\\(par|line)(?![a-z]) ?", "\n");
            text = Regex.Replace(text, @"\\(?!u\d)[a-z]+-?\d* ?|[{}]", "");
            text = Regex.Replace(text, @"\\u(\d+)\?", m => ((char)int.Parse(m.Groups[1].Value)).ToString());
            return text.Trim().Replace("\n", Environment.NewLine);
        }

        /// <summary>Plain text as an RTF document (line breaks become paragraphs).</summary>
        public static string Text2Rtf(string text)
        {
            string escaped = (text ?? "").Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace("\r\n", "\n").Replace("\n", "\\par ");
            return "{\\rtf1\\ansi " + escaped + "}";
        }
    }
}
