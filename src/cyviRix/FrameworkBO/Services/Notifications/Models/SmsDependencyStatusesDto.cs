using System;

namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>Whether what SMS notifications depend on is in place.</summary>
    [Serializable]
    public class SmsDependencyStatusesDto
    {
        public bool Licensed { get; set; }
        public bool Active { get; set; }
    }
}
