using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>Asks whether a user has an active patient-portal account.</summary>
    [Serializable]
    public class IcAuthenticationUserRequest
    {
        public Guid UserUid { get; set; }
    }
}
