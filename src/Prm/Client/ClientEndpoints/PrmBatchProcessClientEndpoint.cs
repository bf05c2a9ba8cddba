/*
 * Forwards each batch-process operation to a remote task-manager client, keyed by operation name,
 * in both a blocking form and an awaitable form. Each method passes a string literal equal to its
 * own name (without any Async suffix) and then its arguments in declared order. Methods that
 * return a value cast the untyped object they get back to their declared return type. The blocking
 * methods call StartSync and the awaitable ones call StartAsync, and both share only the injected
 * client, so calls can come in any order.
 */
using cyviRix.FrameworkBO.BatchProcessHandlers.BatchProcessService;
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.Prm.Client.Interfaces;
using System;
using System.Threading.Tasks;

namespace Prm.Client.ClientEndpoints
{
    public class PrmBatchProcessClientEndpoint : IPrmBatchProcessClientEndpoint, IBatchProcessClientEndpoint
    {
        /// <summary>
        /// The only state in the class, supplied by the constructor and used by every method; it is
        /// generic on IBatchProcessClientEndpoint, the same contract this class implements.
        /// </summary>
        private readonly IPrmSyncTaskManagerClient<IBatchProcessClientEndpoint> prmSyncTaskManagerClient;

        public PrmBatchProcessClientEndpoint(IPrmSyncTaskManagerClient<IBatchProcessClientEndpoint> prmSyncTaskManagerClient)
        {
            this.prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        /// <summary>
        /// The operation is named only by the string literal, so renaming this method does not
        /// change what gets invoked, and a misspelt name compiles without complaint; arguments are
        /// positional, so their order here must stay as written.
        /// </summary>
        public void GenerateSummary(Guid batchProcessUid, Guid userUid)
        {
            prmSyncTaskManagerClient.StartSync("GenerateSummary", batchProcessUid, userUid);
        }
        public void GenerateDetail(Guid batchProcessUid)
        {
            prmSyncTaskManagerClient.StartSync("GenerateDetail", batchProcessUid);
        }
        public bool CanCreateNew(Guid batchProcessTypeUid)
        {
            var returnObject = prmSyncTaskManagerClient.StartSync("CanCreateNew", batchProcessTypeUid);
            // This is an unboxing cast: a null result throws NullReferenceException and a boxed
            // non-bool throws InvalidCastException, and nothing here catches either, so both reach
            // the caller.
            return (bool)returnObject;
        }

        public BatchProcessServiceRunningStatus GetGenerateDetailPercent(Guid batchProcessUid)
        {
            var returnObject = prmSyncTaskManagerClient.StartSync("GetGenerateDetailPercent", batchProcessUid);
            // The same unboxing rules apply to this struct result: null or a value of another type
            // throws rather than yielding a default.
            return (BatchProcessServiceRunningStatus)returnObject;
        }

        public void Cancel(Guid batchProcessUid)
        {
            prmSyncTaskManagerClient.StartSync("Cancel", batchProcessUid);
        }

        public RunningStatuses GetRunningStatus(Guid batchProcessUid)
        {
            var returnObject = prmSyncTaskManagerClient.StartSync("GetRunningStatus", batchProcessUid);
            // Unboxing to an enum succeeds for a boxed RunningStatuses or a boxed value of its
            // underlying integer type; anything else throws InvalidCastException.
            return (RunningStatuses)returnObject;
        }

        public string GetRunningApplicationServer(Guid batchProcessUid)
        {
            var returnObject = prmSyncTaskManagerClient.StartSync("GetRunningApplicationServer", batchProcessUid);
            // A reference cast, so a null result passes through as null instead of throwing, and
            // callers must be ready for it.
            return (string)returnObject;
        }

        public void DeleteBatchProcess(Guid batchProcessUid, Guid userUid, string workstationName)
        {
            // The three values go in this order (batch uid, user uid, workstation name), and the
            // workstation name is forwarded without any check.
            prmSyncTaskManagerClient.StartSync("DeleteBatchProcess", batchProcessUid, userUid, workstationName);
        }

        public void ResetBatchProcess(Guid batchProcessUid)
        {
            prmSyncTaskManagerClient.StartSync("ResetBatchProcess", batchProcessUid);
        }

        public BatchProcessPreviewSummaryResult PreviewGenerateSummary(Guid batchProcessTypeUid, string parametersAsXml, Guid userUid)
        {
            // The parameters XML string is forwarded untouched; no parsing or validation happens
            // on this side.
            var returnObject = prmSyncTaskManagerClient.StartSync("PreviewGenerateSummary", batchProcessTypeUid, parametersAsXml, userUid);
            return (BatchProcessPreviewSummaryResult)returnObject;
        }

        public async Task GenerateSummaryAsync(Guid batchProcessUid, Guid userUid)
        {
            // Awaiting here means any fault from StartAsync surfaces at the caller's await, not
            // when this method is first called.
            await prmSyncTaskManagerClient.StartAsync("GenerateSummary", batchProcessUid, userUid);
        }
        public async Task GenerateDetailAsync(Guid batchProcessUid)
        {
            await prmSyncTaskManagerClient.StartAsync("GenerateDetail", batchProcessUid);
        }
        public async Task<bool> CanCreateNewAsync(Guid batchProcessTypeUid)
        {
            var returnObject = await prmSyncTaskManagerClient.StartAsync("CanCreateNew", batchProcessTypeUid);
            // The cast runs only after the await completes, so a null or wrongly typed result
            // throws from the awaited task.
            return (bool)returnObject;
        }

        public async Task<BatchProcessServiceRunningStatus> GetGenerateDetailPercentAsync(Guid batchProcessUid)
        {
            var returnObject = await prmSyncTaskManagerClient.StartAsync("GetGenerateDetailPercent", batchProcessUid);
            return (BatchProcessServiceRunningStatus)returnObject;
        }

        public async Task CancelAsync(Guid batchProcessUid)
        {
            await prmSyncTaskManagerClient.StartAsync("Cancel", batchProcessUid);
        }

        public async Task<RunningStatuses> GetRunningStatusAsync(Guid batchProcessUid)
        {
            var returnObject = await prmSyncTaskManagerClient.StartAsync("GetRunningStatus", batchProcessUid);
            return (RunningStatuses)returnObject;
        }

        public async Task<string> GetRunningApplicationServerAsync(Guid batchProcessUid)
        {
            var returnObject = await prmSyncTaskManagerClient.StartAsync("GetRunningApplicationServer", batchProcessUid);
            // As in the blocking version, a null result comes back as null.
            return (string)returnObject;
        }

        public async Task DeleteBatchProcessAsync(Guid batchProcessUid, Guid userUid, string workstationName)
        {
            await prmSyncTaskManagerClient.StartAsync("DeleteBatchProcess", batchProcessUid, userUid, workstationName);
        }

        public async Task ResetBatchProcessAsync(Guid batchProcessUid)
        {
            await prmSyncTaskManagerClient.StartAsync("ResetBatchProcess", batchProcessUid);
        }

        public async Task<BatchProcessPreviewSummaryResult> PreviewGenerateSummaryAsync(Guid batchProcessTypeUid, string parametersAsXml, Guid userUid)
        {
            var returnObject = await prmSyncTaskManagerClient.StartAsync("PreviewGenerateSummary", batchProcessTypeUid, parametersAsXml, userUid);
            // The result type is checked only at this cast; a mismatch faults the returned task
            // with InvalidCastException.
            return (BatchProcessPreviewSummaryResult)returnObject;
        }
    }
}
