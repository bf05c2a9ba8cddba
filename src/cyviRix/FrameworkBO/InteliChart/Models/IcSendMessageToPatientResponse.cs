using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>Whether the portal message was sent, and why not.</summary>
    [Serializable]
    public class IcSendMessageToPatientResponse
    {
        public bool Sent { get; set; }
        public Guid MessageUid { get; set; }
        public string Error { get; set; }
    }
}
