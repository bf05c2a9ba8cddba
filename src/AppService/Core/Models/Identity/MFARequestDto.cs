namespace AppService.Core.Models.Identity
{
    /// <summary>The body of a request to the mobile service's MFA check.</summary>
    public class MFARequestDto
    {
        public string UserExternalId { get; set; }

        public string UserDisplayName { get; set; }

        public string OriginUrl { get; set; }
    }
}
