namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>How claims are submitted to the clearing house.</summary>
    public enum SubmissionModeEnum
    {
        Batch,
        RealTime
    }
}
