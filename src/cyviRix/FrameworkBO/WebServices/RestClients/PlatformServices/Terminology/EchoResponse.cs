namespace cyviRix.FrameworkBO.WebServices.RestClients.PlatformServices.Terminology
{
    /// <summary>The terminology service's answer to echo: where it runs and its version.</summary>
    public class EchoResponse
    {
        public string BaseUri { get; set; }

        public string ApplicationVersion { get; set; }
    }
}
