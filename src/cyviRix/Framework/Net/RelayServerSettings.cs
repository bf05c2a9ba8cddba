namespace cyviRix.Framework.Net
{
    /// <summary>How to reach an application server through the service bus relay, when it is used.</summary>
    public class RelayServerSettings
    {
        public bool ServiceBusHostEnabled { get; set; }

        public string RelayHostUrl { get; set; }

        public string RelayAuthIssuerName { get; set; }

        public string RelayAuthIssuerSecret { get; set; }
    }
}
