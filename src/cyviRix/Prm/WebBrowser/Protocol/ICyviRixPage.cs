namespace cyviRix.Prm.WebBrowser.Protocol
{
    /// <summary>
    /// A page of the browser's page protocol, requested as ../Prm.Client/&lt;full type name&gt;.aspx?query.
    /// The class needs a constructor without parameters.
    /// </summary>
    public interface ICyviRixPage
    {
        /// <summary>Writes the content answering <paramref name="Request"/> to <paramref name="Response"/>.</summary>
        void Request(ICyviRixRequest Request, ICyviRixResponse Response);
    }
}
