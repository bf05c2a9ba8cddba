using System;

namespace cyviRix.FrameworkBO.Repositories.Models
{
    /// <summary>An address with its block status and the status of the last mail sent to it.</summary>
    [Serializable]
    public class EmailStatusDto
    {
        public string EmailAddress { get; set; }
        public bool IsBlocked { get; set; }
        public string LastStatus { get; set; }
    }
}
