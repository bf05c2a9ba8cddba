using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using cyviRix.Framework.Security;
using cyviRix.FrameworkBO.BatchProcessHandlers.BatchProcessService;
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.InteliChart;
using cyviRix.FrameworkBO.InteliChart.Models;
using cyviRix.FrameworkBO.Repositories.Models;
using cyviRix.FrameworkBO.Services.Connect.Models;
using cyviRix.FrameworkBO.Services.Email.Models;
using cyviRix.FrameworkBO.Services.Financials.Models;
using cyviRix.FrameworkBO.Services.Notifications.Models;
using cyviRix.FrameworkBO.Util.DisclosureReason;
using cyviRix.FrameworkBO.Util.ServerCustomChartPrintDtos;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Prm.BusinessObject.ListCustomNotePrint;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Interfaces.Mobile.BridgeEventListeners.PatientFormsService;
using Xunit;

namespace Prm.Client.Tests.Endpoints
{
    /// <summary>
    /// Each endpoint group as the program calls it: resolved from the dependency service the start
    /// sets, over TCP remoting to the application-server stand-in, which computes its answers from
    /// the request and its rows.
    /// </summary>
    public class EndpointTests
    {
        /// <summary>
        /// One user key per test run, shared by every test here. It is only ever passed as an
        /// argument or added as a portal account row, so tests can reuse it without clashing.
        /// </summary>
        private static readonly Guid User = Guid.NewGuid();

        /// <summary>
        /// Resolve installs a fresh dependency service on every call. The Same check therefore
        /// compares two GetInstance results from that one service, and passes only if it hands out
        /// the same instance on repeated requests.
        /// </summary>
        [Fact]
        public async Task ServicesTheCodeAsksForResolve()
        {
            Assert.Same(EndpointServer.Resolve<IPatientFormsService>(), PrmApplication.ApplicationContext.DependencyService.GetInstance<IPatientFormsService>());
            ObjectContextFactory.DataStore = EndpointServer.Store;
            await EndpointServer.Resolve<IReadXmlFindAttributesService>().LoadFindTableFromDb(true);
        }

        [Fact]
        public void BatchProcessRunsFromSummaryToDetail()
        {
            var endpoint = EndpointServer.Resolve<IPrmBatchProcessClientEndpoint>();
            Guid type = Guid.NewGuid(), otherType = Guid.NewGuid(), process = Guid.NewGuid();
            // The values follow the table's column order: process key, its type, a not-started
            // status and zero.
            EndpointServer.Add("BatchProcess", process, type, "NotStarted", 0);

            endpoint.GenerateSummary(process, User);
            Assert.Equal(RunningStatuses.Running, endpoint.GetRunningStatus(process));
            Assert.Equal(Environment.MachineName, endpoint.GetRunningApplicationServer(process));
            // While a process of this type is running, no new one of that type may be created. A
            // type with nothing running is still allowed.
            Assert.False(endpoint.CanCreateNew(type));
            Assert.True(endpoint.CanCreateNew(otherType));
            // Deleting a process that is still running is expected to be refused with an
            // exception.
            Assert.Throws<InvalidOperationException>(() => endpoint.DeleteBatchProcess(process, User, "ws1"));

            endpoint.GenerateDetail(process);
            BatchProcessServiceRunningStatus status = endpoint.GetGenerateDetailPercent(process);
            Assert.Equal(RunningStatuses.Completed, status.RunningStatus);
            Assert.Equal(100, status.Percent);
            // The preview counts the parameter elements in the XML. From and To give 2.
            Assert.Equal(2, endpoint.PreviewGenerateSummary(type, "<Parameters><From/><To/></Parameters>", User).ParameterCount);
        }

        [Fact]
        public void ConnectSendsAppointmentsOnlyWhileActive()
        {
            var endpoint = EndpointServer.Resolve<IConnectClientEndpoint>();
            // Deactivating first makes the test independent of whatever activation state an
            // earlier test left on the shared server.
            endpoint.Deactivate();
            var first = new AppointmentForConnect { AppointmentUid = Guid.NewGuid(), StartTime = DateTime.Today.AddHours(9), PatientName = "Ann Lee" };
            Assert.Throws<InvalidOperationException>(() => endpoint.SendAppointment(first));
            Assert.False(endpoint.SendProviders());

            Assert.True(endpoint.Activate());
            // A second Activate on an already active connection reports false.
            Assert.False(endpoint.Activate());
            int before = endpoint.GetConnectProviderConfiguration().AppointmentCount;
            string firstId = endpoint.SendAppointment(first);
            string secondId = endpoint.SendAppointment(new AppointmentForConnect { AppointmentUid = Guid.NewGuid(), PatientName = "Bo Ng" });
            Assert.NotEqual(firstId, secondId);
            // Sending the same appointment again (same AppointmentUid) is expected to return the
            // id it already has, not a new one.
            Assert.Equal(firstId, endpoint.SendAppointment(first));
            Assert.Equal("Purged", endpoint.PurgeAppointment(firstId));
            Assert.Equal("Purged", endpoint.GetAppointmentStatus(firstId));
            Assert.Equal("Sent", endpoint.GetAppointmentStatus(secondId));
            // Two appointments were sent and one was purged, so the count rises by one net. For
            // example, 4 before becomes 6 after the sends and 5 after the purge.
            Assert.Equal(before + 1, endpoint.GetConnectProviderConfiguration().AppointmentCount);
        }

        [Fact]
        public void ChartIsPrintedWithItsDisclosureAndReadInChunks()
        {
            var endpoint = EndpointServer.Resolve<ICustomChartPrintClientEndpoint>();
            Guid patient = Guid.NewGuid(), visit = Guid.NewGuid();
            var parameters = new CustomNoteParameters { Sections = new List<string> { "Vitals", "Plan" } };
            var disclosure = new RecordDisclosureAuditCreationData(User, "Dr Who") { PatientUid = patient, DisclosedTo = "Insurer", DisclosureReason = "Claim" };

            ReturnData printed = endpoint.PrintChartWithRecordDisclosure(patient, visit, parameters, disclosure, new AuditData { Workstation = "ws1" });
            // The printed document is the chart line followed by one line per requested section,
            // in list order, encoded as UTF-8.
            Assert.Equal("Chart of patient " + patient + ", visit " + visit + "\nVitals\nPlan\n", Encoding.UTF8.GetString(printed.Document));
            DataRow recorded = EndpointServer.Data.Tables["RecordDisclosure"].Rows.Cast<DataRow>().Single(r => r["RecordDisclosureUid"].Equals(printed.RecordDisclosureUid));
            Assert.Equal("Insurer", recorded["DisclosedTo"]);
            Assert.Equal("ws1", recorded["Workstation"]);

            var headerAndFooter = new NameValueCollection { { "Header", "CONFIDENTIAL" }, { "Footer", "END" } };
            Guid attachment = endpoint.PrintChartWithRecordDisclosureAsync(patient, visit, parameters, disclosure, null, "pw", headerAndFooter);
            // The header comes first: "CONFIDENTIAL\n" is 13 bytes, and adding "Chart" gives the
            // 18 bytes read.
            Assert.Equal("CONFIDENTIAL\nChart", Encoding.UTF8.GetString(endpoint.GetAttachmentChunk(attachment, 0, 18)));
            // Offset 118 is 13 header bytes, 17 for "Chart of patient ", 36 for the patient key, 8
            // for ", visit ", 36 for the visit key, 1 newline and 7 for "Vitals\n". That is where
            // "Plan\n" starts. Asking for 100 bytes returns only the 9 that remain.
            Assert.Equal("Plan\nEND\n", Encoding.UTF8.GetString(endpoint.GetAttachmentChunk(attachment, 118, 100)));
            Assert.True(endpoint.DeleteCompleteChartAttachment(attachment));
            // Once the attachment is deleted, reading from it is rejected as an unknown argument.
            Assert.Throws<ArgumentException>(() => endpoint.GetAttachmentChunk(attachment, 0, 10));
        }

        [Fact]
        public void EmailBlocksAddressesAndTracksMailSent()
        {
            var endpoint = EndpointServer.Resolve<IEmailClientEndpoint>();
            Guid partner = Guid.NewGuid();
            // Clearing the stored partner lets Activate succeed even if another test activated
            // email with a different partner earlier.
            EndpointServer.Setting("EmailIntegrationPartnerUid", "");
            Assert.True(endpoint.Activate(partner, true));
            // With a partner already set, activating another one reports false and leaves the
            // first in place, as the next assertion confirms.
            Assert.False(endpoint.Activate(Guid.NewGuid(), false));
            Assert.Equal(partner, endpoint.GetEmailProviderConfiguration().IntegrationPartnerUid);

            // Both addresses embed the partner's key, so filtering the status list by that string
            // later finds exactly these two.
            string blocked = "ann." + partner.ToString("N") + "@example.org", open = "bo." + partner.ToString("N") + "@example.org";
            Assert.True(endpoint.ProcessEmailStatusChangeRequest(new EmailStatusChangeRequest { EmailAddress = blocked, Block = true, Reason = "Bounced" }, User));
            // Sending to a blocked address fails without an exception, and a null callback
            // definition is accepted.
            Assert.False(endpoint.SendTestEmailOnly(new Email { To = blocked }, null).Success);
            EmailSendResponse sent = endpoint.SendTestEmailOnly(new Email { To = open, Subject = "Test" }, new NotificationEventCallbackDefinition());
            Assert.True(sent.Success);
            Assert.Equal(sent.EmailTrackingUid, endpoint.ReadEmailTrackingLastRecord(open).EmailTrackingUid);
            Assert.Equal("Bounced", endpoint.ReadBlockStatusAll(BlockStatusSourceEnum.Local)[blocked].Reason);

            List<EmailStatusDto> listed = endpoint.ReadEmailStatusList(partner.ToString("N")).ToList();
            // The test expects the blocked address first and the open one second, with block flags
            // and last status matching that order.
            Assert.Equal(new[] { blocked, open }, listed.Select(s => s.EmailAddress));
            Assert.Equal(new[] { true, false }, listed.Select(s => s.IsBlocked));
            Assert.Equal("Sent", listed[1].LastStatus);
        }

        [Fact]
        public void SmallSuperbillBalancesAreWrittenOffOneRunAtATime()
        {
            var endpoint = EndpointServer.Resolve<IFinancialsClientEndpoint>();
            Guid small = Guid.NewGuid(), large = Guid.NewGuid();
            // Row values are the superbill key and its balance.
            EndpointServer.Add("Superbill", small, 3.5m);
            EndpointServer.Add("Superbill", large, 80m);

            var unknown = new AR_SuperbillBalanceWriteoffArgs { SuperbillUids = new List<Guid> { Guid.NewGuid() }, MaximumBalance = 5m, UserUid = User };
            // A writeoff naming a superbill the server does not know is rejected with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => endpoint.SuperbillBalanceWriteoff(unknown));
            var writeoff = new AR_SuperbillBalanceWriteoffArgs { SuperbillUids = new List<Guid> { small, large }, MaximumBalance = 5m, UserUid = User };
            // Even with known superbills, the writeoff is refused until
            // ClearSuperbillBalanceWriteoffLock is called, so the lock must be cleared before each
            // run.
            Assert.Throws<InvalidOperationException>(() => endpoint.SuperbillBalanceWriteoff(writeoff));

            endpoint.ClearSuperbillBalanceWriteoffLock();
            AR_SuperbillBalanceWriteoffResult result = endpoint.SuperbillBalanceWriteoff(writeoff);
            // Only balances up to MaximumBalance 5 are written off: 3.5 qualifies and 80 does not,
            // giving one superbill and 3.5 in total.
            Assert.Equal(1, result.SuperbillCount);
            Assert.Equal(3.5m, result.WrittenOffAmount);
            // Once written off, the small balance no longer qualifies, so repeating the same
            // arguments writes off nothing.
            Assert.Equal(0, endpoint.SuperbillBalanceWriteoff(writeoff).SuperbillCount);
        }

        [Fact]
        public void PortalChecksAccountsSendsAndDeletesMessagesAndLogsThem()
        {
            Guid patient = Guid.NewGuid(), stranger = Guid.NewGuid();
            // Portal accounts are added before the endpoints are resolved. The stranger gets no
            // row, so it has no account.
            EndpointServer.Add("PortalAccount", User, true);
            EndpointServer.Add("PortalAccount", patient, true);
            var messages = EndpointServer.Resolve<IIcPortalMessageClientEndpoint>();
            var log = EndpointServer.Resolve<IIcClientMessageLoggerEndpoint>();
            // The log persists across the run, so later counts are taken relative to this starting
            // total.
            int logged = log.GetTotalCountOfMessages();

            Assert.True(EndpointServer.Resolve<IIcAuthenticationClientEndpoint>().CheckUserAccount(new IcAuthenticationUserRequest { UserUid = User }).IsAuthenticated);
            // IsLastAuthenticationSuccessful reflects the most recent account check, so its answer
            // flips between the successful user check and the failed stranger check.
            Assert.True(EndpointServer.Resolve<IIcClientServicesEndpoint>().IsLastAuthenticationSuccessful().Successful);
            Assert.False(EndpointServer.Resolve<IIcAuthenticationClientEndpoint>().CheckPersonPracticeAccount(new IcAuthenticationPatientRequest { PersonUid = stranger }).IsAuthenticated);
            Assert.False(EndpointServer.Resolve<IIcClientServicesEndpoint>().IsLastAuthenticationSuccessful().Successful);

            // Messages to a person without a portal account are refused without an exception.
            Assert.False(messages.SendMessageToPatient(new IcSendMessageToPatientRequest { UserUid = User, PatientUid = stranger }).Sent);
            IcSendMessageToPatientResponse sent = messages.SendMessageToPatient(new IcSendMessageToPatientRequest { UserUid = User, PatientUid = patient, Subject = "Results" });
            Assert.True(sent.Sent);
            var delete = EndpointServer.Resolve<IIcDeleteMessageClientEndpoint>();
            Assert.True(delete.DeleteMessage(new IcDeleteMessageRequest { MessageUid = sent.MessageUid }).Deleted);
            Assert.False(delete.DeleteMessage(new IcDeleteMessageRequest { MessageUid = sent.MessageUid }).Deleted);

            // Six logged calls: two account checks, two sends and two deletes. The
            // IsLastAuthenticationSuccessful calls are expected not to add entries.
            Assert.Equal(logged + 6, log.GetTotalCountOfMessages());
            // Refused deletes are grouped under one message text. The count is at least one,
            // because other runs in the same process may have added more.
            Assert.Contains(log.GetDistinctListOfMessages(), m => m.Message == "DeleteMessage: refused" && m.Count >= 1);
            Assert.All(log.SelectIcMessageLog(new IcMessageLogSelectionCriteria { MessageContains = "SendMessageToPatient" }), m => Assert.StartsWith("SendMessageToPatient", m.Message));
        }

        [Fact]
        public void NotificationsGoOutOnlyWhereAllowed()
        {
            var endpoint = EndpointServer.Resolve<INotificationClientEndpoint>();
            // These settings fully set up the notification rules for this test, overwriting any
            // earlier values in the shared settings table.
            EndpointServer.Setting("EmailIntegrationPartnerUid", Guid.NewGuid().ToString());
            EndpointServer.Setting("EmailSendingEnabled", "true");
            EndpointServer.Setting("NotifyPatients", "true");
            EndpointServer.Setting("NotifyResponsibleParties", "false");
            string blocked = Guid.NewGuid().ToString("N") + "@example.org";
            // The address is blocked through the email endpoint, so a notification to it must see
            // a block recorded by a different endpoint group.
            EndpointServer.Resolve<IEmailClientEndpoint>().ProcessEmailStatusChangeRequest(new EmailStatusChangeRequest { EmailAddress = blocked, Block = true }, User);

            Assert.True(endpoint.GetEmailNotificationPermissions().PatientNotifications);
            Assert.False(endpoint.GetEmailNotificationPermissions().ResponsiblePartyNotifications);
            Assert.Equal(NotificationStatus.Sent, endpoint.SendPatientNotification(new SendPatientNotificationRequest { EmailAddress = "pat@example.org", Message = "Hi" }));
            Assert.Equal(NotificationStatus.Disabled, endpoint.SendResponsiblePartyNotification(new SendResponsiblePartyNotificationRequest { EmailAddress = "rp@example.org" }));
            // A blocked recipient yields Blocked even though patient notifications are on.
            Assert.Equal(NotificationStatus.Blocked, endpoint.SendNotificationRequest(new NotificationRequest { EmailAddress = blocked }));

            EndpointServer.Setting("EmailSendingEnabled", "false");
            Assert.False(endpoint.IsEmailSendingEnabled());
            // Turning off email sending disables patient notifications too, even though
            // NotifyPatients is still true.
            Assert.Equal(NotificationStatus.Disabled, endpoint.SendPatientNotification(new SendPatientNotificationRequest { EmailAddress = "pat@example.org" }));
        }

        [Fact]
        public void LicencesAlwaysRefuse()
        {
            // Every licence query and SMS activation is expected to refuse, whatever the
            // arguments.
            var sms = EndpointServer.Resolve<ISmsClientEndpoint>();
            Assert.False(sms.IsSMSServiceLicensed());
            Assert.False(sms.Activate(Guid.NewGuid()));
            Assert.False(EndpointServer.Resolve<IPatientResponsibilityEstimatorEndpoint>().IsLicensed());
            Assert.False(EndpointServer.Resolve<INotificationClientEndpoint>().GetSmsDependencyStatus().Licensed);
            Assert.False(EndpointServer.Resolve<INotificationClientEndpoint>().GetSmsNotificationPermissions().PatientNotifications);
        }

        [Fact]
        public void EmedixKeepsFilesSentAndAnswersClaimStatus()
        {
            var endpoint = EndpointServer.Resolve<IEmedixClientEndpoint>();
            var mode = EmedixTransactionPortalConnectionMode.Test;
            // The override settings apply to Test mode. Connection and GetSettings then report
            // them back.
            endpoint.SetOverrideSetings(new EmedixTransactionPortalSettings { Mode = mode, UserName = "clinic1", Url = "https://portal.example" });
            Assert.True(endpoint.IsConnected(mode).IsConnected);
            Assert.Equal("clinic1", endpoint.GetSettings(mode).UserName);

            string name = Guid.NewGuid().ToString("N") + ".837";
            // A file with empty content is refused.
            Assert.False(endpoint.SendFile(mode, new SendFileRequest { FileName = name, Content = "" }).Success);
            SendFileResponse sent = endpoint.SendFile(mode, new SendFileRequest { FileName = name, Content = "ISA*00~" });
            Assert.Equal(new[] { name }, endpoint.RequestDirectoryList(mode, new RequestDirectoryListRequest { FileNameFilter = name }).FileNames);
            // Files are kept per mode: the same name does not appear in Production.
            Assert.Empty(endpoint.RequestDirectoryList(EmedixTransactionPortalConnectionMode.Production, new RequestDirectoryListRequest { FileNameFilter = name }).FileNames);
            Assert.Equal("ISA*00~", endpoint.RequestFile(mode, new RequestFileRequest { FileUid = sent.FileUid }).Content);
            Assert.True(endpoint.ArchiveFile(mode, new ArchiveFileRequest { FileUid = sent.FileUid }).Success);
            // Archiving removes the file from the directory listing.
            Assert.Empty(endpoint.RequestDirectoryList(mode, new RequestDirectoryListRequest { FileNameFilter = name }).FileNames);

            Guid answered = Guid.NewGuid(), waiting = Guid.NewGuid();
            ProcessClaimStatusResponse request = endpoint.ProcessClaimStatus(new ProcessClaimStatusRequest { SuperbillUids = new List<Guid> { answered, waiting } });
            // The request holds one TRN segment per superbill, in list order.
            Assert.Equal("TRN*1*" + answered + "~TRN*1*" + waiting + "~", request.Content);
            // The response content answers only the first superbill, so one superbill is
            // processed. The other keeps its Requested status.
            Assert.Equal(1, endpoint.ProcessClaimStatusSendResponseContent(request, "STC*" + answered + "*A1~").SuperbillCount);
            var statuses = endpoint.GetClaimStatusCheckDetailsForSuperbillList(new[] { answered, waiting }).ToDictionary(d => d.SuperbillUid, d => d.Status);
            Assert.Equal("Answered", statuses[answered]);
            Assert.Equal("Requested", statuses[waiting]);
        }

        [Fact]
        public async Task UnknownMethodIsRefusedPerInterface()
        {
            var connect = EndpointServer.Resolve<IPrmSyncTaskManagerClient<IConnectClientEndpoint>>();
            // A method that exists only on another interface is refused for this one. The message
            // names it qualified by interface.
            var error = Assert.Throws<NotSupportedException>(() => connect.StartSync("IsSMSServiceLicensed"));
            Assert.Contains("IConnectClientEndpoint.IsSMSServiceLicensed", error.Message);
            // The async start refuses an unknown name through its task rather than by throwing
            // directly.
            await Assert.ThrowsAsync<NotSupportedException>(() => connect.StartAsync("NoSuchMethod"));
        }

        [Fact]
        public async Task AsyncCallsAnswerThroughTasks()
        {
            var batch = EndpointServer.Resolve<IPrmBatchProcessClientEndpoint>();
            Guid process = Guid.NewGuid();
            EndpointServer.Add("BatchProcess", process, Guid.NewGuid(), "NotStarted", 0);
            await batch.GenerateSummaryAsync(process, User);
            Assert.Equal(RunningStatuses.Running, await batch.GetRunningStatusAsync(process));
            // An unknown process key faults the task with ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => batch.GetRunningStatusAsync(Guid.NewGuid()));

            var emedix = EndpointServer.Resolve<IEmedixClientEndpoint>();
            var mode = EmedixTransactionPortalConnectionMode.Production;
            string name = Guid.NewGuid().ToString("N");
            SendFileResponse sent = await emedix.SendFileAsync(mode, new SendFileRequest { FileName = name, Content = "x" });
            Assert.Equal(new[] { name }, (await emedix.RequestDirectoryListAsync(mode, new RequestDirectoryListRequest { FileNameFilter = name })).FileNames);
            Assert.Equal(new[] { "x" }, (await emedix.RequestResponsesAsync(mode, new RequestResponseRequest { FileNameFilter = name })).Contents);
            Assert.Equal(name, (await emedix.RequestFileAsync(mode, new RequestFileRequest { FileUid = sent.FileUid })).FileName);
            // The sync and async connection checks must agree for the same mode.
            Assert.Equal(emedix.IsConnected(mode).IsConnected, (await emedix.IsConnectedAsync(mode)).IsConnected);
        }
    }
}
