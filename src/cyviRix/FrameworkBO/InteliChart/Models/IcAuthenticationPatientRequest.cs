using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>Asks whether a person has an active patient-portal account.</summary>
    [Serializable]
    public class IcAuthenticationPatientRequest
    {
        public Guid PersonUid { get; set; }
    }
}
