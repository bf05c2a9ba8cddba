using System;
using System.Collections.Generic;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>The names of the clearing house's files.</summary>
    [Serializable]
    public class RequestDirectoryListResponse
    {
        public List<string> FileNames { get; set; }
    }
}
