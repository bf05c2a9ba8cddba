/*
 * Carries one notification for a patient's responsible party: the party's uid, an e-mail address
 * and the message text.
 */
using System;

namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>A notification to a patient's responsible party.</summary>
    [Serializable]
    public class SendResponsiblePartyNotificationRequest
    {
        public Guid ResponsiblePartyUid { get; set; }
        public string EmailAddress { get; set; }
        public string Message { get; set; }
    }
}
