namespace AppService.Core.Models.Identity
{
    /// <summary>The mobile service's answer to an MFA check: a status, or the page where MFA must be done.</summary>
    public class MFAResponseDto
    {
        public string AuthenticationStatus { get; set; }

        public string UiUrl { get; set; }
    }
}
