/*
 * Declares the e-mail integration calls a client makes. These cover activating and deactivating an
 * integration partner with a test-mode flag, and looking up and changing block status. They also
 * read tracking records, send a test mail, sync the provider and list unsubscribe groups.
 */
using System;
using System.Collections.Generic;
using cyviRix.FrameworkBO.Repositories.Models;
using cyviRix.FrameworkBO.Services.Email.Models;
using cyviRix.FrameworkBO.Services.Notifications.Models;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>The e-mail provider integration: its activation, blocked addresses and the tracking of mail sent.</summary>
    public interface IEmailClientEndpoint
    {
        bool ResetIsBlocked();

        bool Activate(Guid integrationPartnerUid, bool testMode);

        bool Deactivate(Guid integrationPartnerUid, bool testMode);

        EmailBlockStatus GetEmailBlockStatusWithProviderRefresh(string emailAddress);

        EmailProviderConfiguration GetEmailProviderConfiguration();

        bool GetIsProviderConnectionAvailable();

        /// <summary>
        /// The request carries the address, whether to block, and a reason; the current user's Guid
        /// is passed alongside.
        /// </summary>
        bool ProcessEmailStatusChangeRequest(EmailStatusChangeRequest emailStatusChangeRequest, Guid currentUserUid);

        Dictionary<string, EmailBlockStatus> ReadBlockStatusAll(BlockStatusSourceEnum source);

        IEnumerable<EmailStatusDto> ReadEmailStatusList(string emailFilter);

        EmailTrackingAndResponseDetail ReadEmailTrackingAndResponseDetail(Guid emailTrackingUid);

        EmailTrackingDto ReadEmailTrackingLastRecord(string emailAddress);

        EmailSendResponse SendTestEmailOnly(Email email, NotificationEventCallbackDefinition callbackDefinition);

        /// <summary>
        /// providerBlocksOverride has the same type as ReadBlockStatusAll's result, so that result
        /// can be passed straight in.
        /// </summary>
        bool SyncSendGridProvider(Dictionary<string, EmailBlockStatus> providerBlocksOverride);

        /// <summary>
        /// Keyed by NotificationSendGroup; each value holds the provider's group id and name.
        /// </summary>
        Dictionary<NotificationSendGroup, EmailUnsubscribeGroupDto> UnsubscribeGroups();
    }
}
