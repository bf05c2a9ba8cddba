using System;

namespace cyviRix.FrameworkBO.Services.Email.Models
{
    /// <summary>A request to block or unblock mail to an address.</summary>
    [Serializable]
    public class EmailStatusChangeRequest
    {
        public string EmailAddress { get; set; }
        public bool Block { get; set; }
        public string Reason { get; set; }
    }
}
