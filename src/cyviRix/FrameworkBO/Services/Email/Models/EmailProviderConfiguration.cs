using System;

namespace cyviRix.FrameworkBO.Services.Email.Models
{
    /// <summary>The e-mail integration partner and its mode.</summary>
    [Serializable]
    public class EmailProviderConfiguration
    {
        public Guid IntegrationPartnerUid { get; set; }
        public bool TestMode { get; set; }
        public bool IsActive { get; set; }
    }
}
