using System;
using System.Collections.Generic;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Whether a visit's codes may be billed, and the problems found.</summary>
    [Serializable]
    public class CallCodeValidationReturn
    {
        public bool IsValid { get; set; }
        public List<string> Messages { get; set; }
    }
}
