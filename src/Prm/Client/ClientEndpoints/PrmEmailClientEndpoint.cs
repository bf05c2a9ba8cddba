/*
 * Forwards email-provider operations (activation, block status, tracking reads, test sends and
 * provider sync) to a remote task-manager client as blocking calls. Results come back typed
 * through StartSyncTaskWithMethod. Each method names its operation with a string literal equal to
 * its own name and forwards its arguments in order. The only change made to an argument is in
 * ReadEmailStatusList, which wraps the filter in percent signs.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.Repositories.Models;
using cyviRix.FrameworkBO.Services.Email.Models;
using cyviRix.FrameworkBO.Services.Notifications.Models;
using cyviRix.Prm.Client.Interfaces;
using System;
using System.Collections.Generic;

namespace Prm.Client.ClientEndpoints
{
    public class PrmEmailClientEndpoint : IEmailClientEndpoint
    {
        /// <summary>
        /// Injected once and shared by all methods; generic on IEmailClientEndpoint, the contract
        /// this class implements.
        /// </summary>
        private readonly IPrmSyncTaskManagerClient<IEmailClientEndpoint> prmSyncTaskManagerClient;

        public PrmEmailClientEndpoint(IPrmSyncTaskManagerClient<IEmailClientEndpoint> prmSyncTaskManagerClient)
        {
            this.prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        public bool ResetIsBlocked()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("ResetIsBlocked");
        }

        public bool Activate(Guid integrationPartnerUid, bool testMode)
        {
            // The partner uid and testMode flag are forwarded together, so a call in test mode
            // reaches the same operation name as a live one.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("Activate", integrationPartnerUid, testMode);
        }

        public bool Deactivate(Guid integrationPartnerUid, bool testMode)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("Deactivate", integrationPartnerUid, testMode);
        }

        public EmailBlockStatus GetEmailBlockStatusWithProviderRefresh(string emailAddress)
        {
            // The address is forwarded as given, with no trimming or case change here.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmailBlockStatus>("GetEmailBlockStatusWithProviderRefresh", emailAddress);
        }

        public EmailProviderConfiguration GetEmailProviderConfiguration()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmailProviderConfiguration>("GetEmailProviderConfiguration");
        }

        public bool GetIsProviderConnectionAvailable()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("GetIsProviderConnectionAvailable");
        }

        public bool ProcessEmailStatusChangeRequest(EmailStatusChangeRequest emailStatusChangeRequest, Guid currentUserUid)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("ProcessEmailStatusChangeRequest", emailStatusChangeRequest, currentUserUid);
        }

        public Dictionary<string, EmailBlockStatus> ReadBlockStatusAll(BlockStatusSourceEnum source)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<Dictionary<string, EmailBlockStatus>>("ReadBlockStatusAll", source);
        }

        public IEnumerable<EmailStatusDto> ReadEmailStatusList(string emailFilter)
        {
            // The filter is wrapped in percent signs before sending: "smith" becomes "%smith%". A
            // null filter interpolates as an empty string and becomes "%%". Callers should
            // therefore pass the bare text, not a pattern that already has wildcards.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<IEnumerable<EmailStatusDto>>("ReadEmailStatusList", $"%{emailFilter}%");
        }

        public EmailTrackingAndResponseDetail ReadEmailTrackingAndResponseDetail(Guid emailTrackingUid)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmailTrackingAndResponseDetail>("ReadEmailTrackingAndResponseDetail", emailTrackingUid);
        }

        public EmailTrackingDto ReadEmailTrackingLastRecord(string emailAddress)
        {
            // Returns whatever record the remote side yields for this address, with no handling
            // here for the case where none exists.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmailTrackingDto>("ReadEmailTrackingLastRecord", emailAddress);
        }

        public EmailSendResponse SendTestEmailOnly(Email email, NotificationEventCallbackDefinition callbackDefinition)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmailSendResponse>("SendTestEmailOnly", email, callbackDefinition);
        }

        public bool SyncSendGridProvider(Dictionary<string, EmailBlockStatus> providerBlocksOverride)
        {
            // The override dictionary is forwarded as the same reference, with no copying or
            // validation here.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("SyncSendGridProvider", providerBlocksOverride);
        }

        public Dictionary<NotificationSendGroup, EmailUnsubscribeGroupDto> UnsubscribeGroups()
        {
            // The dictionary's keys and values come back exactly as the remote call types them,
            // with no filtering here.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<Dictionary<NotificationSendGroup, EmailUnsubscribeGroupDto>>("UnsubscribeGroups");
        }
    }
}
