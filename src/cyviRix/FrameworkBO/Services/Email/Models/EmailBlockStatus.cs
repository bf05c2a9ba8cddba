using System;

namespace cyviRix.FrameworkBO.Services.Email.Models
{
    /// <summary>Whether mail to an address is blocked, and why.</summary>
    [Serializable]
    public class EmailBlockStatus
    {
        public string EmailAddress { get; set; }
        public bool IsBlocked { get; set; }
        public string Reason { get; set; }
    }
}
