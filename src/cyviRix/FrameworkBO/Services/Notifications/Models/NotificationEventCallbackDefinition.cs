using System;

namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>Where the e-mail provider reports events (delivery, bounce) of a message.</summary>
    [Serializable]
    public class NotificationEventCallbackDefinition
    {
        public string CallbackUrl { get; set; }
    }
}
