using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Asks for the report of a claim status request sent earlier.</summary>
    [Serializable]
    public class EmedixGetCsiReportRequest
    {
        public Guid FileUid { get; set; }
    }
}
