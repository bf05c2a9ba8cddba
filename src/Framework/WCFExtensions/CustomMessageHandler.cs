namespace Framework.WCFExtensions
{
    /// <summary>How messages to the application server are encoded.</summary>
    public static class CustomMessageHandler
    {
        /// <summary>The compression of the messages: the binary remoting channel sends them uncompressed.</summary>
        public static string CompressionType
        {
            get { return "None"; }
        }
    }
}
