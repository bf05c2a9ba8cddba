using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>A portal message from a user to a patient.</summary>
    [Serializable]
    public class IcSendMessageToPatientRequest
    {
        public Guid UserUid { get; set; }
        public Guid PatientUid { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
