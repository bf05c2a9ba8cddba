using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Whether the file was archived.</summary>
    [Serializable]
    public class ArchiveFileResponse
    {
        public bool Success { get; set; }
    }
}
