using System;
using System.Collections.Generic;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>The superbills whose small balances are to be written off, and the largest balance written off.</summary>
    [Serializable]
    public class AR_SuperbillBalanceWriteoffArgs
    {
        public List<Guid> SuperbillUids { get; set; }
        public decimal MaximumBalance { get; set; }
        public Guid UserUid { get; set; }
    }
}
