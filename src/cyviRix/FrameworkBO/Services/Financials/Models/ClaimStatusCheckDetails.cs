using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>The last claim status check of a superbill.</summary>
    [Serializable]
    public class ClaimStatusCheckDetails
    {
        public Guid SuperbillUid { get; set; }
        public string Status { get; set; }
        public DateTime LastChecked { get; set; }
    }
}
