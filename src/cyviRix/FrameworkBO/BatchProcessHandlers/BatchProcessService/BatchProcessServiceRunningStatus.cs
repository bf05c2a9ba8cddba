using System;

namespace cyviRix.FrameworkBO.BatchProcessHandlers.BatchProcessService
{
    /// <summary>The running status of a batch process and how far its detail has been generated.</summary>
    [Serializable]
    public class BatchProcessServiceRunningStatus
    {
        public RunningStatuses RunningStatus { get; set; }
        public int Percent { get; set; }
    }
}
