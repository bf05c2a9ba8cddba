using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Lists the clearing house's files whose names contain the filter (all when empty).</summary>
    [Serializable]
    public class RequestDirectoryListRequest
    {
        public string FileNameFilter { get; set; }
    }
}
