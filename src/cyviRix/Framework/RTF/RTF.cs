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
    }
}
