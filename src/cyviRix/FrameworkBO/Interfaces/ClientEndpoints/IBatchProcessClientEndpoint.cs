/*
 * Declares the batch process calls a client makes to the application server. Each is keyed by a
 * batch process Guid, except CanCreateNew and PreviewGenerateSummary, which take a batch process
 * type Guid.
 */
using System;
using cyviRix.FrameworkBO.BatchProcessHandlers.BatchProcessService;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>Batch process control, as the application server runs it.</summary>
    public interface IBatchProcessClientEndpoint
    {
        void GenerateSummary(Guid batchProcessUid, Guid userUid);

        void GenerateDetail(Guid batchProcessUid);

        bool CanCreateNew(Guid batchProcessTypeUid);

        BatchProcessServiceRunningStatus GetGenerateDetailPercent(Guid batchProcessUid);

        void Cancel(Guid batchProcessUid);

        RunningStatuses GetRunningStatus(Guid batchProcessUid);

        string GetRunningApplicationServer(Guid batchProcessUid);

        /// <summary>
        /// Only this call takes a workstation name, alongside the user Guid.
        /// </summary>
        void DeleteBatchProcess(Guid batchProcessUid, Guid userUid, string workstationName);

        void ResetBatchProcess(Guid batchProcessUid);

        /// <summary>
        /// Works from a type Guid and parameters passed as an XML string, not from a batch process
        /// Guid.
        /// </summary>
        BatchProcessPreviewSummaryResult PreviewGenerateSummary(Guid batchProcessTypeUid, string parametersAsXml, Guid userUid);
    }
}
