using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>The report of a claim status request.</summary>
    [Serializable]
    public class EmedixGetCsiReportResponse
    {
        public string Report { get; set; }
    }
}
