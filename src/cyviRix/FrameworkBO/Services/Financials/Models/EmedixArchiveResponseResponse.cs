using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Whether the response file was archived.</summary>
    [Serializable]
    public class EmedixArchiveResponseResponse
    {
        public bool Success { get; set; }
    }
}
