using System;

namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>To whom SMS notifications may be sent.</summary>
    [Serializable]
    public class SmsNotificationPermissionsDto
    {
        public bool PatientNotifications { get; set; }
        public bool ResponsiblePartyNotifications { get; set; }
    }
}
