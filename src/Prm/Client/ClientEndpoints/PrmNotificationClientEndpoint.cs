/*
 * Implements the notification endpoint by forwarding every call to a synchronous task client typed
 * on INotificationClientEndpoint. The four status and permission getters and IsEmailSendingEnabled
 * send only a method name, while the three send methods also pass their request object. Results
 * come back already typed as DTOs, NotificationStatus or bool, so no conversion happens here.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.Services.Notifications.Models;
using cyviRix.Prm.Client.Interfaces;

namespace Prm.Client.ClientEndpoints
{
    public class PrmNotificationClientEndpoint : INotificationClientEndpoint
    {
        /// <summary>
        /// Set once in the constructor and used by all eight methods. Nothing else is stored, so
        /// the endpoint holds no per-call state.
        /// </summary>
        private readonly IPrmSyncTaskManagerClient<INotificationClientEndpoint> prmSyncTaskManagerClient;

        public PrmNotificationClientEndpoint(IPrmSyncTaskManagerClient<INotificationClientEndpoint> prmSyncTaskManagerClient)
        {
            this.prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }
        public EmailDependencyStatusesDto GetEmailDependencyStatus()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmailDependencyStatusesDto>("GetEmailDependencyStatus");
        }

        public SmsDependencyStatusesDto GetSmsDependencyStatus()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<SmsDependencyStatusesDto>("GetSmsDependencyStatus");
        }

        public EmailNotificationPermissionsDto GetEmailNotificationPermissions()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmailNotificationPermissionsDto>("GetEmailNotificationPermissions");
        }

        public SmsNotificationPermissionsDto GetSmsNotificationPermissions()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<SmsNotificationPermissionsDto>("GetSmsNotificationPermissions");
        }

        /// <summary>
        /// SendPatientNotification, SendResponsiblePartyNotification and SendNotificationRequest
        /// all return NotificationStatus, but each forwards under its own method name, so only the
        /// string chooses the remote operation.
        /// </summary>
        public NotificationStatus SendPatientNotification(SendPatientNotificationRequest request)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<NotificationStatus>("SendPatientNotification", request);
        }

        public NotificationStatus SendResponsiblePartyNotification(SendResponsiblePartyNotificationRequest request)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<NotificationStatus>("SendResponsiblePartyNotification", request);
        }

        public bool IsEmailSendingEnabled()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("IsEmailSendingEnabled");
        }

        public NotificationStatus SendNotificationRequest(NotificationRequest request)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<NotificationStatus>("SendNotificationRequest", request);
        }
    }
}
