/*
 * Implements IEmedixClientEndpoint on the client by forwarding each call to an injected sync task
 * manager client keyed to that interface. Every method sends its own name, taken with nameof, plus
 * its arguments, and shapes the reply in one of two ways. StartSync returns an object that the
 * method casts to its declared type; StartSyncTaskWithMethod<T> returns the declared type itself.
 * Because the name travels as a string, renaming a method here also changes the name passed on.
 * The class keeps no state apart from the injected client.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.Services.Financials.Models;
using cyviRix.Prm.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace cyviRix.Prm.Client.UI.ClientEndpoints
{
    public class PrmEmedixClientEndpoint : IEmedixClientEndpoint
    {
        /// <summary>
        /// The container supplies this through the open generic registration, as
        /// PrmSyncTaskManagerClient&lt;IEmedixClientEndpoint&gt;.
        /// </summary>
        private readonly IPrmSyncTaskManagerClient<IEmedixClientEndpoint> _prmSyncTaskManagerClient;

        public PrmEmedixClientEndpoint(IPrmSyncTaskManagerClient<IEmedixClientEndpoint> prmSyncTaskManagerClient)
        {
            this._prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        public CallCodeValidationReturn CallCodeValidation(Guid visitUid)
        {
            // The object from StartSync is cast to the return type; a result of another type
            // throws InvalidCastException here.
            return (CallCodeValidationReturn)_prmSyncTaskManagerClient.StartSync(nameof(CallCodeValidation), visitUid);
        }

        public bool IsClaimStatusPayerDefinedOnAnyActiveInsurancePayer()
        {
            // The bool is unboxed from object, so a null result throws NullReferenceException
            // rather than returning false.
            return (bool)_prmSyncTaskManagerClient.StartSync(nameof(IsClaimStatusPayerDefinedOnAnyActiveInsurancePayer));
        }

        public IEnumerable<ClaimStatusCheckDetails> GetClaimStatusCheckDetailsForSuperbillList(IEnumerable<Guid> superbillUidList)
        {
            // The Guid list passes through as one argument; it is not enumerated or copied on this
            // side.
            return (IEnumerable<ClaimStatusCheckDetails>)_prmSyncTaskManagerClient.StartSync(nameof(GetClaimStatusCheckDetailsForSuperbillList),
                superbillUidList);
        }

        public RequestDirectoryListResponse RequestDirectoryList(EmedixTransactionPortalConnectionMode connectionMode, RequestDirectoryListRequest request)
        {
            return (RequestDirectoryListResponse)_prmSyncTaskManagerClient.StartSync(nameof(RequestDirectoryList), connectionMode, request);
        }

        public RequestDirectoryListResponse RequestDirectoryStatementList(EmedixTransactionPortalConnectionMode connectionMode, RequestDirectoryListRequest request)
        {
            return (RequestDirectoryListResponse)_prmSyncTaskManagerClient.StartSync(nameof(RequestDirectoryStatementList), connectionMode, request);
        }

        public Task<RequestDirectoryListResponse> RequestDirectoryListTestWcf(EmedixTransactionPortalConnectionMode connectionMode, RequestDirectoryListRequest request)
        {
            // The generic form already returns a typed Task, so it is handed back as is and not
            // awaited here.
            Task<RequestDirectoryListResponse> resp = _prmSyncTaskManagerClient.StartSyncTaskWithMethod<Task<RequestDirectoryListResponse>>(nameof(RequestDirectoryListTestWcf), connectionMode, request);

            return resp;
        }

        public async Task<RequestDirectoryListResponse> RequestDirectoryListAsync(EmedixTransactionPortalConnectionMode connectionMode, RequestDirectoryListRequest request)
        {
            // StartSync returns object, so it is cast to the task type and awaited. Because the
            // method is async, a failed cast or a throw from StartSync ends up in the returned
            // task instead of reaching the caller at once.
            return await (Task<RequestDirectoryListResponse>)_prmSyncTaskManagerClient.StartSync(nameof(RequestDirectoryListAsync), connectionMode, request);
        }

        public RequestResponseResponse RequestResponses(EmedixTransactionPortalConnectionMode connectionMode, RequestResponseRequest request)
        {
            return (RequestResponseResponse)_prmSyncTaskManagerClient.StartSync(nameof(RequestResponses), connectionMode, request);
        }

        public async Task<RequestResponseResponse> RequestResponsesAsync(EmedixTransactionPortalConnectionMode connectionMode, RequestResponseRequest request)
        {
            return await (Task<RequestResponseResponse>)_prmSyncTaskManagerClient.StartSync(nameof(RequestResponsesAsync), connectionMode, request);
        }

        public IsConnectedResponse IsConnected(EmedixTransactionPortalConnectionMode connectionMode)
        {
            return (IsConnectedResponse)_prmSyncTaskManagerClient.StartSync(nameof(IsConnected), connectionMode);
        }

        public async Task<IsConnectedResponse> IsConnectedAsync(EmedixTransactionPortalConnectionMode connectionMode)
        {
            // Same pattern as RequestDirectoryListAsync: cast to Task<IsConnectedResponse>, then
            // await, with failures captured in the returned task.
            return await (Task<IsConnectedResponse>)_prmSyncTaskManagerClient.StartSync(nameof(IsConnectedAsync), connectionMode);
        }

        public SendFileResponse SendFile(EmedixTransactionPortalConnectionMode connectionMode, SendFileRequest request)
        {
            return (SendFileResponse)_prmSyncTaskManagerClient.StartSync(nameof(SendFile), connectionMode, request);
        }

        public Task<SendFileResponse> SendFileAsync(EmedixTransactionPortalConnectionMode connectionMode, SendFileRequest request)
        {
            // Unlike the awaited methods, this one has no async wrapper, so a throw from
            // StartSyncTaskWithMethod reaches the caller directly and no task is returned.
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<Task<SendFileResponse>>(nameof(SendFileAsync), connectionMode, request);
        }

        public EmedixSendClaimStatusResponse SendClaimStatusRequestANSI(EmedixTransactionPortalConnectionMode connectionMode, EmedixSendClaimStatusRequest request)
        {
            // The typed call returns the response directly; no cast and no task is involved.
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmedixSendClaimStatusResponse>(nameof(SendClaimStatusRequestANSI), connectionMode, request);
        }

        public EmedixGetCsiReportResponse GetCsiReportANSI(EmedixTransactionPortalConnectionMode connectionMode, EmedixGetCsiReportRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmedixGetCsiReportResponse>(nameof(GetCsiReportANSI), connectionMode, request);
        }

        public void SetOverrideSetings(EmedixTransactionPortalSettings overrideSettings)
        {
            _prmSyncTaskManagerClient.StartSyncTaskWithMethod<cyviRix.FrameworkBO.Services.Email.Models.EmailProviderConfiguration>(nameof(SetOverrideSetings), overrideSettings);
        }

        public ArchiveFileResponse ArchiveFile(EmedixTransactionPortalConnectionMode connectionMode, ArchiveFileRequest request)
        {
            // Same object-and-cast path as SendFile; the async twin below uses the typed generic
            // form instead.
            return (ArchiveFileResponse)_prmSyncTaskManagerClient.StartSync(nameof(ArchiveFile), connectionMode, request);
        }

        public Task<ArchiveFileResponse> ArchiveFileAsync(EmedixTransactionPortalConnectionMode connectionMode, ArchiveFileRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<Task<ArchiveFileResponse>>(nameof(ArchiveFileAsync), connectionMode, request);
        }

        public EmedixArchiveResponseResponse ArchiveResponse(EmedixTransactionPortalConnectionMode connectionMode, EmedixArchiveResponseRequest request)
        {
            return (EmedixArchiveResponseResponse)_prmSyncTaskManagerClient.StartSync(nameof(ArchiveResponse), connectionMode, request);
        }

        public Task<EmedixArchiveResponseResponse> ArchiveResponseAsync(EmedixTransactionPortalConnectionMode connectionMode, EmedixArchiveResponseRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<Task<EmedixArchiveResponseResponse>>(nameof(ArchiveResponseAsync), connectionMode, request);
        }

        public RequestFileResponse RequestFile(EmedixTransactionPortalConnectionMode connectionMode, RequestFileRequest request)
        {
            return (RequestFileResponse)_prmSyncTaskManagerClient.StartSync(nameof(RequestFile), connectionMode, request);
        }

        public Task<RequestFileResponse> RequestFileAsync(EmedixTransactionPortalConnectionMode connectionMode, RequestFileRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<Task<RequestFileResponse>>(nameof(RequestFileAsync), connectionMode, request);
        }

        public EmedixTransactionPortalSettings GetSettings(EmedixTransactionPortalConnectionMode connectionMode)
        {
            // Settings come back through the typed path, keyed only by the connection mode.
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<EmedixTransactionPortalSettings>(nameof(GetSettings), connectionMode);
        }

        public SubmissionModeEnum GetSubmissionMode(EmedixTransactionPortalConnectionMode connectionMode)
        {
            // SubmissionModeEnum is a value type, so the generic type argument fixes the result
            // type and no unboxing is done on this side.
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<SubmissionModeEnum>(nameof(GetSubmissionMode), connectionMode);
        }

        public ProcessClaimStatusResponse ProcessClaimStatus(ProcessClaimStatusRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<ProcessClaimStatusResponse>(nameof(ProcessClaimStatus), request);
        }

        public ProcessClaimStatusResponse ProcessFormattedClaimStatus(ProcessClaimStatusRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<ProcessClaimStatusResponse>(nameof(ProcessFormattedClaimStatus), request);
        }

        public ProcessClaimStatusResponse ProcessClaimStatusSendResponseContent(ProcessClaimStatusResponse response, string sendResponseContent)
        {
            // The earlier response and the raw content both go through as arguments, and a new
            // response of the same type comes back.
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<ProcessClaimStatusResponse>(nameof(ProcessClaimStatusSendResponseContent), response, sendResponseContent);
        }
    }
}
