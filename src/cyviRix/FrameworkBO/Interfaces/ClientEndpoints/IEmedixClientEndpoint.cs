/*
 * Declares the clearing house calls a client makes. Most take an
 * EmedixTransactionPortalConnectionMode, Production or Test, which picks the portal connection
 * used. The exceptions are the validation and lookup calls at the top, SetOverrideSetings and the
 * three claim status processing calls at the end. Seven operations come as a synchronous method
 * and a Task-returning Async method with the same parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using cyviRix.FrameworkBO.Services.Financials.Models;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>The Emedix clearing house: claim files, responses, claim status and the portal's settings.</summary>
    public interface IEmedixClientEndpoint
    {
        CallCodeValidationReturn CallCodeValidation(Guid visitUid);

        bool IsClaimStatusPayerDefinedOnAnyActiveInsurancePayer();

        /// <summary>
        /// Each ClaimStatusCheckDetails carries its SuperbillUid, so results can be matched back to
        /// the Guids passed in.
        /// </summary>
        IEnumerable<ClaimStatusCheckDetails> GetClaimStatusCheckDetailsForSuperbillList(IEnumerable<Guid> superbillUidList);

        RequestDirectoryListResponse RequestDirectoryList(EmedixTransactionPortalConnectionMode connectionMode, RequestDirectoryListRequest request);

        /// <summary>
        /// Uses the same request and response types as RequestDirectoryList.
        /// </summary>
        RequestDirectoryListResponse RequestDirectoryStatementList(EmedixTransactionPortalConnectionMode connectionMode, RequestDirectoryListRequest request);

        /// <summary>
        /// Same parameters and result type as RequestDirectoryListAsync.
        /// </summary>
        Task<RequestDirectoryListResponse> RequestDirectoryListTestWcf(EmedixTransactionPortalConnectionMode connectionMode, RequestDirectoryListRequest request);

        Task<RequestDirectoryListResponse> RequestDirectoryListAsync(EmedixTransactionPortalConnectionMode connectionMode, RequestDirectoryListRequest request);

        RequestResponseResponse RequestResponses(EmedixTransactionPortalConnectionMode connectionMode, RequestResponseRequest request);

        Task<RequestResponseResponse> RequestResponsesAsync(EmedixTransactionPortalConnectionMode connectionMode, RequestResponseRequest request);

        IsConnectedResponse IsConnected(EmedixTransactionPortalConnectionMode connectionMode);

        Task<IsConnectedResponse> IsConnectedAsync(EmedixTransactionPortalConnectionMode connectionMode);

        SendFileResponse SendFile(EmedixTransactionPortalConnectionMode connectionMode, SendFileRequest request);

        Task<SendFileResponse> SendFileAsync(EmedixTransactionPortalConnectionMode connectionMode, SendFileRequest request);

        /// <summary>
        /// The request holds the ANSI content as a string. The response's FileUid is the value
        /// EmedixGetCsiReportRequest takes, so GetCsiReportANSI can fetch the report afterwards.
        /// </summary>
        EmedixSendClaimStatusResponse SendClaimStatusRequestANSI(EmedixTransactionPortalConnectionMode connectionMode, EmedixSendClaimStatusRequest request);

        EmedixGetCsiReportResponse GetCsiReportANSI(EmedixTransactionPortalConnectionMode connectionMode, EmedixGetCsiReportRequest request);

        /// <summary>
        /// Takes a whole EmedixTransactionPortalSettings, the same type GetSettings returns for a
        /// connection mode.
        /// </summary>
        void SetOverrideSetings(EmedixTransactionPortalSettings overrideSettings);

        /// <summary>
        /// ArchiveFile names its file by Guid, while ArchiveResponse below names a response file by
        /// file name.
        /// </summary>
        ArchiveFileResponse ArchiveFile(EmedixTransactionPortalConnectionMode connectionMode, ArchiveFileRequest request);

        Task<ArchiveFileResponse> ArchiveFileAsync(EmedixTransactionPortalConnectionMode connectionMode, ArchiveFileRequest request);

        EmedixArchiveResponseResponse ArchiveResponse(EmedixTransactionPortalConnectionMode connectionMode, EmedixArchiveResponseRequest request);

        Task<EmedixArchiveResponseResponse> ArchiveResponseAsync(EmedixTransactionPortalConnectionMode connectionMode, EmedixArchiveResponseRequest request);

        /// <summary>
        /// The request names the file by Guid; the response returns its name and content as
        /// strings.
        /// </summary>
        RequestFileResponse RequestFile(EmedixTransactionPortalConnectionMode connectionMode, RequestFileRequest request);

        Task<RequestFileResponse> RequestFileAsync(EmedixTransactionPortalConnectionMode connectionMode, RequestFileRequest request);

        EmedixTransactionPortalSettings GetSettings(EmedixTransactionPortalConnectionMode connectionMode);

        SubmissionModeEnum GetSubmissionMode(EmedixTransactionPortalConnectionMode connectionMode);

        /// <summary>
        /// ProcessClaimStatus and ProcessFormattedClaimStatus share the same request and response
        /// types.
        /// </summary>
        ProcessClaimStatusResponse ProcessClaimStatus(ProcessClaimStatusRequest request);

        ProcessClaimStatusResponse ProcessFormattedClaimStatus(ProcessClaimStatusRequest request);

        /// <summary>
        /// Takes a ProcessClaimStatusResponse and returns one, with the content sent back passed as
        /// a separate string.
        /// </summary>
        ProcessClaimStatusResponse ProcessClaimStatusSendResponseContent(ProcessClaimStatusResponse response, string sendResponseContent);
    }
}
