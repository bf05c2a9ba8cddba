using System;

namespace cyviRix.FrameworkBO.Services.Email.Models
{
    /// <summary>The outcome of sending an e-mail, and its tracking record.</summary>
    [Serializable]
    public class EmailSendResponse
    {
        public bool Success { get; set; }
        public Guid EmailTrackingUid { get; set; }
        public string Message { get; set; }
    }
}
