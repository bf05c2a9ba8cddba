using System;

namespace cyviRix.FrameworkBO.Repositories.Models
{
    /// <summary>The tracking record of one e-mail sent.</summary>
    [Serializable]
    public class EmailTrackingDto
    {
        public Guid EmailTrackingUid { get; set; }
        public string EmailAddress { get; set; }
        public string Status { get; set; }
        public DateTime Date { get; set; }
    }
}
