using cyviRix.FrameworkBO.Services.Financials.Models;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>The write-off of small superbill balances, run one at a time on the application server.</summary>
    public interface IFinancialsClientEndpoint
    {
        AR_SuperbillBalanceWriteoffResult SuperbillBalanceWriteoff(AR_SuperbillBalanceWriteoffArgs writeoffArgs);

        void ClearSuperbillBalanceWriteoffLock();
    }
}
