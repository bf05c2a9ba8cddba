using System;

namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>Whether what e-mail notifications depend on is in place.</summary>
    [Serializable]
    public class EmailDependencyStatusesDto
    {
        public bool ProviderActive { get; set; }
        public bool SendingEnabled { get; set; }
    }
}
