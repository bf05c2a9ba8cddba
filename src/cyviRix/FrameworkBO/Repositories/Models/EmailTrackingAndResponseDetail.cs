using System;

namespace cyviRix.FrameworkBO.Repositories.Models
{
    /// <summary>The tracking record of one e-mail sent, with the response it got.</summary>
    [Serializable]
    public class EmailTrackingAndResponseDetail
    {
        public Guid EmailTrackingUid { get; set; }
        public string EmailAddress { get; set; }
        public string Status { get; set; }
        public string Response { get; set; }
    }
}
