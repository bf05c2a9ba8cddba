using System;

namespace cyviRix.FrameworkBO.Services.Connect.Models
{
    /// <summary>The state of the Connect scheduling integration.</summary>
    [Serializable]
    public class ConnectProviderConfiguration
    {
        public bool IsActive { get; set; }
        public int AppointmentCount { get; set; }
    }
}
