/*
 * Passes a delete-message request through the synchronous task client typed on the delete-message
 * endpoint interface and returns its response. The string "DeleteMessage" names the operation, not
 * the C# method name.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.InteliChart.Models;
using cyviRix.Prm.Client.Interfaces;

namespace Prm.Client.ClientEndpoints
{
    public class PrmIcDeleteMessageClientEndpoint : IIcDeleteMessageClientEndpoint
    {
        private readonly IPrmSyncTaskManagerClient<IIcDeleteMessageClientEndpoint> _prmSyncTaskManagerClient;

        public PrmIcDeleteMessageClientEndpoint(IPrmSyncTaskManagerClient<IIcDeleteMessageClientEndpoint> prmSyncTaskManagerClient)
        {
            _prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }
        public IcDeleteMessageResponse DeleteMessage(IcDeleteMessageRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<IcDeleteMessageResponse>("DeleteMessage", request);
        }
    }
}
