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
        /// True when the note holds handwriting.
        /// </summary>
        public static bool isRtfInk(string rtf)
        {
            return rtf != null && rtf.IndexOf(InkMarker, StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// The plain text of an RTF note: groups that start with a destination ("{\*", font and
        /// colour tables) and hidden text are dropped, \par and \line become line breaks, other
        /// control words and braces are removed. Text that is not RTF is returned as it is.
        /// </summary>
        public static string Rtf2Text(string rtf)
        {
            if (rtf == null || !rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
            {
                return rtf;
            }
            var text = new System.Text.StringBuilder();
            var skipDepth = new System.Collections.Generic.Stack<bool>();
            bool skipping = false;
            bool hidden = false;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    skipDepth.Push(skipping);
                    string ahead = rtf.Substring(i + 1, Math.Min(12, rtf.Length - i - 1));
                    if (ahead.StartsWith("\\*") || ahead.StartsWith("\\fonttbl") || ahead.StartsWith("\\colortbl") || ahead.StartsWith("\\stylesheet") || ahead.StartsWith("\\pict"))
                    {
                        skipping = true;
                    }
                }
                else if (c == '}')
                {
                    skipping = skipDepth.Count > 0 && skipDepth.Pop();
                }
                else if (c == '\\' && i + 1 < rtf.Length && (rtf[i + 1] == '\\' || rtf[i + 1] == '{' || rtf[i + 1] == '}'))
                {
                    if (!skipping && !hidden)
                    {
                        text.Append(rtf[i + 1]);
                    }
                    i++;
                }
                else if (c == '\\')
                {
                    int start = ++i;
                    while (i < rtf.Length && char.IsLetter(rtf[i]))
                    {
                        i++;
                    }
                    string word = rtf.Substring(start, i - start);
                    while (i < rtf.Length && (char.IsDigit(rtf[i]) || rtf[i] == '-'))
                    {
                        i++;
                    }
                    string number = rtf.Substring(start + word.Length, i - start - word.Length);
                    if (i >= rtf.Length || rtf[i] != ' ')
                    {
                        i--;
                    }
                    if (word == "v")
                    {
                        hidden = number != "0";
                    }
                    else if ((word == "par" || word == "line") && !skipping && !hidden)
                    {
                        text.Append(Environment.NewLine);
                    }
                }
                else if (c != '\r' && c != '\n' && !skipping && !hidden)
                {
                    text.Append(c);
                }
            }
            return text.ToString().Trim();
        }

        /// <summary>Plain text as an RTF document (line breaks become paragraphs).</summary>
        public static string Text2Rtf(string text)
        {
            string escaped = (text ?? "").Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace("\r\n", "\n").Replace("\n", "\\par ");
            return "{\\rtf1\\ansi " + escaped + "}";
        }
    }
}
