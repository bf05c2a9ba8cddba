/*
 * Exposes one call that asks the synchronous task client whether the last authentication
 * succeeded. It forwards the name string with no arguments, and the result comes back as
 * IcLastAuthenticationStatus.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.Prm.Client.Interfaces;

namespace Prm.Client.ClientEndpoints
{
    public class PrmIcClientServicesEndpoint : IIcClientServicesEndpoint
    {
        private readonly IPrmSyncTaskManagerClient<IIcClientServicesEndpoint> _prmSyncTaskManagerClient;

        public PrmIcClientServicesEndpoint(IPrmSyncTaskManagerClient<IIcClientServicesEndpoint> prmSyncTaskManagerClient)
        {
            _prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }
        public IcLastAuthenticationStatus IsLastAuthenticationSuccessful()
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<IcLastAuthenticationStatus>("IsLastAuthenticationSuccessful");
        }
    }
}
