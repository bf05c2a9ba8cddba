namespace cyviRix.Prm.WebBrowser.Protocol
{
    /// <summary>The answer to a page-protocol request: its content and content type.</summary>
    public interface ICyviRixResponse
    {
        /// <summary>The MIME type of the content, e.g. "image/jpeg".</summary>
        string ContentType { set; }

        /// <summary>Appends bytes to the content.</summary>
        void BinaryWrite(byte[] buffer);

        /// <summary>Appends text to the content, as UTF-8.</summary>
        void Write(string text);
    }
}
