using System;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>Whether the server's last portal account check passed, and when it ran.</summary>
    [Serializable]
    public class IcLastAuthenticationStatus
    {
        public bool Successful { get; set; }
        public DateTime? Date { get; set; }
    }
}
