using System;
using System.Collections.Generic;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>The superbills whose claim status is to be asked for.</summary>
    [Serializable]
    public class ProcessClaimStatusRequest
    {
        public List<Guid> SuperbillUids { get; set; }
    }
}
