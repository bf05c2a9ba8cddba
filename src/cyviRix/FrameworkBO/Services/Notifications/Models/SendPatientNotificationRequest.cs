/*
 * Carries one notification message for a patient, named by uid, with the e-mail address it goes
 * to.
 */
using System;

namespace cyviRix.FrameworkBO.Services.Notifications.Models
{
    /// <summary>A notification to a patient.</summary>
    [Serializable]
    public class SendPatientNotificationRequest
    {
        public Guid PatientUid { get; set; }
        public string EmailAddress { get; set; }
        public string Message { get; set; }
    }
}
