using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>A clearing house response file to archive, by name.</summary>
    [Serializable]
    public class EmedixArchiveResponseRequest
    {
        public string FileName { get; set; }
    }
}
