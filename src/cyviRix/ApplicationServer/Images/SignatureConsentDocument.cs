namespace cyviRix.ApplicationServer.Images
{
    /// <summary>The ICS signature-consent engine. It is not part of this client, so starting and releasing do nothing.</summary>
    public static class SignatureConsentDocument
    {
        public static void ICSInit()
        {
        }

        public static void ICSReleaseInstance()
        {
        }
    }
}
