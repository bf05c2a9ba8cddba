using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>Whether the user and the patient have active portal accounts.</summary>
    [Serializable]
    public class IcPortalMessageSendAuthenticationResponse
    {
        public bool UserHasActiveAccount { get; set; }
        public bool PatientHasActiveAccount { get; set; }
    }
}
