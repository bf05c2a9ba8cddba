/*
 * Carries one notification message and the e-mail address it goes to.
 */
using System;

namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>A notification to an address.</summary>
    [Serializable]
    public class NotificationRequest
    {
        public string EmailAddress { get; set; }
        public string Message { get; set; }
    }
}
