/*
 * Forwards two superbill write-off operations to a remote task-manager client as blocking calls.
 * Each is named by a string literal equal to its method name.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.Services.Financials.Models;
using cyviRix.Prm.Client.Interfaces;

namespace Prm.Client.ClientEndpoints
{
    public class PrmFinancialsClientEndpoint : IFinancialsClientEndpoint
    {
        /// <summary>
        /// The single injected dependency; the class holds no other state.
        /// </summary>
        private readonly IPrmSyncTaskManagerClient<IFinancialsClientEndpoint> prmSyncTaskManagerClient;

        public PrmFinancialsClientEndpoint(IPrmSyncTaskManagerClient<IFinancialsClientEndpoint> prmSyncTaskManagerClient)
        {
            this.prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        public AR_SuperbillBalanceWriteoffResult SuperbillBalanceWriteoff(AR_SuperbillBalanceWriteoffArgs writeoffArgs)
        {
            // The args object is forwarded as given, and the typed result is returned as received.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<AR_SuperbillBalanceWriteoffResult>("SuperbillBalanceWriteoff", writeoffArgs);
        }

        public void ClearSuperbillBalanceWriteoffLock()
        {
             // The call is typed to the write-off result, but the value is discarded; only an
             // exception from the call reaches the caller.
             prmSyncTaskManagerClient.StartSyncTaskWithMethod<AR_SuperbillBalanceWriteoffResult>("ClearSuperbillBalanceWriteoffLock");
        }
    }
}
