/*
 * Forwards a send-message-to-patient request to the synchronous task client and hands back its
 * typed response unchanged. The generic argument of the injected client is the portal message
 * interface, and the task client receives it as its type parameter.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.InteliChart.Models;
using cyviRix.Prm.Client.Interfaces;

namespace Prm.Client.ClientEndpoints
{
    public class PrmIcPortalMessageClientEndpoint : IIcPortalMessageClientEndpoint
    {
        private readonly IPrmSyncTaskManagerClient<IIcPortalMessageClientEndpoint> _prmSyncTaskManagerClient;

        public PrmIcPortalMessageClientEndpoint(IPrmSyncTaskManagerClient<IIcPortalMessageClientEndpoint> prmSyncTaskManagerClient)
        {
            _prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        public IcSendMessageToPatientResponse SendMessageToPatient(IcSendMessageToPatientRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<IcSendMessageToPatientResponse>("SendMessageToPatient", request);
        }
    }
}
