using System;
using System.Collections.Generic;
using System.Text;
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
        /// The note as HTML: paragraphs and line breaks become &lt;br/&gt;, bold, italic and
        /// underline are kept, hidden text (the ink) and the font, colour and style tables are left
        /// out. Text that is not RTF is shown as it stands.
        /// </summary>
        public static string Rtf2html(string rtf)
        {
            return Transform(rtf, true);
        }

        /// <summary>
        /// The note's visible text, paragraphs as new lines.
        /// </summary>
        public static string Rtf2Text(string rtf)
        {
            return Transform(rtf, false);
        }

        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "footer", "listtable", "listoverridetable", "generator"
        };

        private static string Transform(string rtf, bool html)
        {
            if (string.IsNullOrEmpty(rtf))
            {
                return "";
            }
            if (!rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
            {
                return html ? Encode(rtf).Replace("\r\n", "<br/>").Replace("\n", "<br/>") : rtf;
            }
            StringBuilder result = new StringBuilder();
            Stack<bool[]> groups = new Stack<bool[]>();
            // state: skipped, hidden, bold, italic, underline
            bool[] state = new bool[5];
            Encoding ansi = Encoding.GetEncoding(1252);
            int i = 0;
            while (i < rtf.Length)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    groups.Push((bool[])state.Clone());
                    i++;
                    if (i + 1 < rtf.Length && rtf[i] == '\\' && rtf[i + 1] == '*')
                    {
                        state[0] = true;
                    }
                }
                else if (c == '}')
                {
                    bool[] outer = groups.Count > 0 ? groups.Pop() : new bool[5];
                    Format(result, state, outer, html);
                    state = outer;
                    i++;
                }
                else if (c == '\\')
                {
                    i++;
                    if (i >= rtf.Length)
                    {
                        break;
                    }
                    char next = rtf[i];
                    if (next == '\\' || next == '{' || next == '}')
                    {
                        Append(result, state, next.ToString(), html);
                        i++;
                    }
                    else if (next == '\'')
                    {
                        int code = System.Convert.ToInt32(rtf.Substring(i + 1, 2), 16);
                        Append(result, state, ansi.GetString(new[] { (byte)code }), html);
                        i += 3;
                    }
                    else if (char.IsLetter(next))
                    {
                        int start = i;
                        while (i < rtf.Length && char.IsLetter(rtf[i]))
                        {
                            i++;
                        }
                        string word = rtf.Substring(start, i - start);
                        int numberStart = i;
                        if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i])))
                        {
                            i++;
                            while (i < rtf.Length && char.IsDigit(rtf[i]))
                            {
                                i++;
                            }
                        }
                        string number = rtf.Substring(numberStart, i - numberStart);
                        if (i < rtf.Length && rtf[i] == ' ')
                        {
                            i++;
                        }
                        bool on = number != "0";
                        bool[] before = (bool[])state.Clone();
                        switch (word)
                        {
                            case "par":
                            case "line":
                                Append(result, state, "\n", html);
                                break;
                            case "tab":
                                Append(result, state, "\t", html);
                                break;
                            case "v":
                                state[1] = on;
                                break;
                            case "b":
                                state[2] = on;
                                break;
                            case "i":
                                state[3] = on;
                                break;
                            case "ul":
                                state[4] = on;
                                break;
                            case "ulnone":
                                state[4] = false;
                                break;
                            case "plain":
                                state[1] = state[2] = state[3] = state[4] = false;
                                break;
                            case "u":
                                Append(result, state, ((char)(short)int.Parse(number)).ToString(), html);
                                if (i < rtf.Length && rtf[i] == '?')
                                {
                                    i++;
                                }
                                break;
                            default:
                                if (SkippedDestinations.Contains(word))
                                {
                                    state[0] = true;
                                }
                                break;
                        }
                        Format(result, before, state, html);
                    }
                    else
                    {
                        i++;
                    }
                }
                else if (c == '\r' || c == '\n')
                {
                    i++;
                }
                else
                {
                    Append(result, state, c.ToString(), html);
                    i++;
                }
            }
            // The paragraph mark that ends the note is no line break of its own.
            string converted = result.ToString().Trim();
            while (html && converted.EndsWith("<br/>", StringComparison.Ordinal))
            {
                converted = converted.Substring(0, converted.Length - "<br/>".Length).TrimEnd();
            }
            return converted;
        }

        private static void Append(StringBuilder result, bool[] state, string text, bool html)
        {
            if (state[0] || state[1])
            {
                return;
            }
            if (!html)
            {
                result.Append(text);
                return;
            }
            result.Append(text == "\n" ? "<br/>" : text == "\t" ? "&nbsp;&nbsp;&nbsp;&nbsp;" : Encode(text));
        }

        /// <summary>Opens or closes the bold, italic and underline tags where the state changes.</summary>
        private static void Format(StringBuilder result, bool[] from, bool[] to, bool html)
        {
            if (!html || to[0] || from[0])
            {
                return;
            }
            string[] tags = { null, null, "b", "i", "u" };
            for (int t = 2; t < tags.Length; t++)
            {
                if (from[t] != to[t])
                {
                    result.Append(to[t] ? "<" + tags[t] + ">" : "</" + tags[t] + ">");
                }
            }
        }

        private static string Encode(string text)
        {
            return System.Net.WebUtility.HtmlEncode(text);
        }

        /// <summary>
        /// True when the note holds handwriting.
        /// </summary>
        public static bool isRtfInk(string rtf)
        {
            return rtf != null && rtf.IndexOf(InkMarker, StringComparison.Ordinal) >= 0;
        }

        /// <summary>Plain text as an RTF document (line breaks become paragraphs).</summary>
        public static string Text2Rtf(string text)
        {
            string escaped = (text ?? "").Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace("\r\n", "\n").Replace("\n", "\\par ");
            return "{\\rtf1\\ansi " + escaped + "}";
        }
    }
}
