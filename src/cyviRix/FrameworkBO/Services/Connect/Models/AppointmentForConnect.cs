using System;

namespace cyviRix.FrameworkBO.Services.Connect.Models
{
    /// <summary>An appointment as it is sent to the Connect scheduling partner.</summary>
    [Serializable]
    public class AppointmentForConnect
    {
        public Guid AppointmentUid { get; set; }
        public DateTime StartTime { get; set; }
        public string PatientName { get; set; }
    }
}
