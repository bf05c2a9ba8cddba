using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>How many superbill balances were written off, and their sum.</summary>
    [Serializable]
    public class AR_SuperbillBalanceWriteoffResult
    {
        public int SuperbillCount { get; set; }
        public decimal WrittenOffAmount { get; set; }
    }
}
