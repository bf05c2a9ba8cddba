/*
 * Declares the notification calls a client makes. Dependency statuses and permissions are queried
 * separately for e-mail and for SMS, and three send calls each return a NotificationStatus.
 */
using cyviRix.FrameworkBO.Services.Notifications.Models;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>E-mail and SMS notifications to patients and their responsible parties.</summary>
    public interface INotificationClientEndpoint
    {
        EmailDependencyStatusesDto GetEmailDependencyStatus();

        SmsDependencyStatusesDto GetSmsDependencyStatus();

        EmailNotificationPermissionsDto GetEmailNotificationPermissions();

        SmsNotificationPermissionsDto GetSmsNotificationPermissions();

        NotificationStatus SendPatientNotification(SendPatientNotificationRequest request);

        NotificationStatus SendResponsiblePartyNotification(SendResponsiblePartyNotificationRequest request);

        bool IsEmailSendingEnabled();

        /// <summary>
        /// Takes a general NotificationRequest rather than the patient or responsible-party request
        /// types.
        /// </summary>
        NotificationStatus SendNotificationRequest(NotificationRequest request);
    }
}
