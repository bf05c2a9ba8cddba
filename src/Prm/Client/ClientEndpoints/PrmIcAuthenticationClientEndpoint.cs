/*
 * Implements the authentication endpoint interface by forwarding each call to a synchronous task
 * client typed on that interface, so no checks run here. Each method passes its own name as a
 * string plus the request object, and returns the typed result the task client produces.
 */
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Framework.Context;
using cyviRix.Framework.Service;
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.InteliChart.Models;
using cyviRix.FrameworkBO.InteliChart;
using cyviRix.FrameworkBO.BSA.Reporting.DTO;
using cyviRix.FrameworkBO.InteliChart.Configuration;
using cyviRix.FrameworkBO.InteliChart.Models.AuditReports;

namespace Prm.Client.ClientEndpoints
{
    public class PrmIcAuthenticationClientEndpoint : IIcAuthenticationClientEndpoint
    {
        private readonly IPrmSyncTaskManagerClient<IIcAuthenticationClientEndpoint> _prmSyncTaskManagerClient;

        public PrmIcAuthenticationClientEndpoint(IPrmSyncTaskManagerClient<IIcAuthenticationClientEndpoint> prmSyncTaskManagerClient)
        {
            _prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        public IcAuthenticationResult CheckPersonPracticeAccount(IcAuthenticationPatientRequest request)
        {
            // The method name is a string literal, so renaming this C# method leaves the forwarded
            // name unchanged, and the two must be kept in step by hand.
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<IcAuthenticationResult>("CheckPersonPracticeAccount", request);
        }

        public IcAuthenticationResult CheckUserAccount(IcAuthenticationUserRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<IcAuthenticationResult>("CheckUserAccount", request);
        }

        public IcPortalMessageSendAuthenticationResponse CheckUserAndPatientHaveActivePortalAccounts(IcPortalMessageSendAuthenticationRequest request)
        {
            return _prmSyncTaskManagerClient.StartSyncTaskWithMethod<IcPortalMessageSendAuthenticationResponse>("CheckUserAndPatientHaveActivePortalAccounts", request);
        }
    }
}
