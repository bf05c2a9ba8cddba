using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Whether the clearing house took the claim status request, and its id there.</summary>
    [Serializable]
    public class EmedixSendClaimStatusResponse
    {
        public bool Accepted { get; set; }
        public Guid FileUid { get; set; }
    }
}
