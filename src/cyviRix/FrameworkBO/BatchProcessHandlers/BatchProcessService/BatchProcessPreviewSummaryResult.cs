using System;

namespace cyviRix.FrameworkBO.BatchProcessHandlers.BatchProcessService
{
    /// <summary>What generating a batch process summary would do, without doing it.</summary>
    [Serializable]
    public class BatchProcessPreviewSummaryResult
    {
        public bool CanCreateNew { get; set; }
        public int ParameterCount { get; set; }
    }
}
