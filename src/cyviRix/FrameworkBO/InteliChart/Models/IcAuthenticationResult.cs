using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>Whether a portal account check passed.</summary>
    [Serializable]
    public class IcAuthenticationResult
    {
        public bool IsAuthenticated { get; set; }
        public string Message { get; set; }
    }
}
