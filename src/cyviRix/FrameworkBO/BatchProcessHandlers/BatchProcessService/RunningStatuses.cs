namespace cyviRix.FrameworkBO.BatchProcessHandlers.BatchProcessService
{
    /// <summary>How far a batch process has run.</summary>
    public enum RunningStatuses
    {
        NotStarted,
        Running,
        Completed,
        Cancelled
    }
}
