using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>A clearing house file to archive.</summary>
    [Serializable]
    public class ArchiveFileRequest
    {
        public Guid FileUid { get; set; }
    }
}
