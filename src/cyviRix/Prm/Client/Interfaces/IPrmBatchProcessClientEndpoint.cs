/*
 * Lists awaitable batch process calls; each takes uids and returns a task, so a caller can await
 * the answer instead of holding its thread.
 */
using System;
using System.Threading.Tasks;
using cyviRix.FrameworkBO.BatchProcessHandlers.BatchProcessService;
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Batch process control as the client offers it: each call also in a form that does not block.</summary>
    public interface IPrmBatchProcessClientEndpoint : IBatchProcessClientEndpoint
    {
        Task GenerateSummaryAsync(Guid batchProcessUid, Guid userUid);

        Task GenerateDetailAsync(Guid batchProcessUid);

        /// <summary>
        /// Takes a batch process type rather than a batch process, so it can be asked before any
        /// batch process exists.
        /// </summary>
        Task<bool> CanCreateNewAsync(Guid batchProcessTypeUid);

        Task<BatchProcessServiceRunningStatus> GetGenerateDetailPercentAsync(Guid batchProcessUid);

        Task CancelAsync(Guid batchProcessUid);

        Task<RunningStatuses> GetRunningStatusAsync(Guid batchProcessUid);

        Task<string> GetRunningApplicationServerAsync(Guid batchProcessUid);

        Task DeleteBatchProcessAsync(Guid batchProcessUid, Guid userUid, string workstationName);

        Task ResetBatchProcessAsync(Guid batchProcessUid);

        /// <summary>
        /// Also keyed by type, with the parameters passed as XML, so a summary can be previewed
        /// before a batch process is made.
        /// </summary>
        Task<BatchProcessPreviewSummaryResult> PreviewGenerateSummaryAsync(Guid batchProcessTypeUid, string parametersAsXml, Guid userUid);
    }
}
