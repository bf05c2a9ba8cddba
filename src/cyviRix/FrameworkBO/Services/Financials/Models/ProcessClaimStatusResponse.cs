using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>A claim status request built or answered, and how many superbills it covers.</summary>
    [Serializable]
    public class ProcessClaimStatusResponse
    {
        public string Content { get; set; }
        public int SuperbillCount { get; set; }
    }
}
