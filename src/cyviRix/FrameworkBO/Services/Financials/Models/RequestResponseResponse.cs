using System;
using System.Collections.Generic;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>The content of the clearing house's files.</summary>
    [Serializable]
    public class RequestResponseResponse
    {
        public List<string> Contents { get; set; }
    }
}
