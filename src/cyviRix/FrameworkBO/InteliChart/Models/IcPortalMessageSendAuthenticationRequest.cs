using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>Asks whether a user may send a portal message to a patient.</summary>
    [Serializable]
    public class IcPortalMessageSendAuthenticationRequest
    {
        public Guid UserUid { get; set; }
        public Guid PatientUid { get; set; }
    }
}
