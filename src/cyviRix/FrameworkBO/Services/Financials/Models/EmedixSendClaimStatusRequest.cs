using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>An ANSI X12 claim status request (276).</summary>
    [Serializable]
    public class EmedixSendClaimStatusRequest
    {
        public string Content { get; set; }
    }
}
