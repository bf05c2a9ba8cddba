using System;

namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>To whom e-mail notifications may be sent.</summary>
    [Serializable]
    public class EmailNotificationPermissionsDto
    {
        public bool PatientNotifications { get; set; }
        public bool ResponsiblePartyNotifications { get; set; }
    }
}
