// Stand-in for the product's application server: notifications to patients and responsible
// parties (INotificationClientEndpoint). E-mail notifications go out through the e-mail
// provider's stand-in (EmailTasks) when sending is enabled and the recipient kind is allowed
// (system settings); SMS notifications stay off while the SMS licence is refused.

namespace ApplicationServerStandIn
{
    /// <summary>What notifications depend on, who may get them, and sending them.</summary>
    public static class NotificationTasks
    {
        private const string Endpoint = "INotificationClientEndpoint";

        public static void Register(TaskServer server)
        {
            EndpointTasks.On(server, Endpoint, "GetEmailDependencyStatus", call => EndpointTasks.Answer(new
            {
                ProviderActive = EmailTasks.IsActive(call),
                SendingEnabled = EndpointTasks.IsSet(call, "EmailSendingEnabled")
            }));
            EndpointTasks.On(server, Endpoint, "GetSmsDependencyStatus", call => EndpointTasks.Answer(new { Licensed = SmsTasks.Licensed, Active = SmsTasks.IsActive(call) }));
            EndpointTasks.On(server, Endpoint, "GetEmailNotificationPermissions", call => EndpointTasks.Answer(new
            {
                PatientNotifications = EmailAllowed(call, "NotifyPatients"),
                ResponsiblePartyNotifications = EmailAllowed(call, "NotifyResponsibleParties")
            }));
            EndpointTasks.On(server, Endpoint, "GetSmsNotificationPermissions", call => EndpointTasks.Answer(new
            {
                PatientNotifications = SmsTasks.IsActive(call) && EndpointTasks.IsSet(call, "NotifyPatients"),
                ResponsiblePartyNotifications = SmsTasks.IsActive(call) && EndpointTasks.IsSet(call, "NotifyResponsibleParties")
            }));
            EndpointTasks.On(server, Endpoint, "SendPatientNotification", call => Notify(call, EmailAllowed(call, "NotifyPatients")));
            EndpointTasks.On(server, Endpoint, "SendResponsiblePartyNotification", call => Notify(call, EmailAllowed(call, "NotifyResponsibleParties")));
            EndpointTasks.On(server, Endpoint, "IsEmailSendingEnabled", call => EndpointTasks.IsSet(call, "EmailSendingEnabled"));
            EndpointTasks.On(server, Endpoint, "SendNotificationRequest", call => Notify(call, EmailAllowed(call, null)));
        }

        /// <summary>E-mail may go out (to the recipient kind the setting names, when one is named).</summary>
        private static bool EmailAllowed(TaskCall call, string recipientSetting)
        {
            return EmailTasks.IsActive(call) && EndpointTasks.IsSet(call, "EmailSendingEnabled") && (recipientSetting == null || EndpointTasks.IsSet(call, recipientSetting));
        }

        /// <summary>args: the request (its EmailAddress). The notification's status name.</summary>
        private static string Notify(TaskCall call, bool allowed)
        {
            string address = (string)EndpointTasks.Read(call.Args[0])["EmailAddress"];
            if (!allowed)
            {
                return "Disabled";
            }
            if (EmailTasks.IsBlocked(call, address))
            {
                return "Blocked";
            }
            EmailTasks.Send(call, address);
            return "Sent";
        }
    }
}
