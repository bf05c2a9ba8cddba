/*
 * Forwards SMS activation and licence checks to the synchronous task client, returning the bool
 * each call yields.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.Prm.Client.Interfaces;
using System;

namespace Prm.Client.ClientEndpoints
{
    public class PrmSmsClientEndpoint : ISmsClientEndpoint
    {
        private readonly IPrmSyncTaskManagerClient<ISmsClientEndpoint> prmSyncTaskManagerClient;
        public PrmSmsClientEndpoint(IPrmSyncTaskManagerClient<ISmsClientEndpoint> prmSyncTaskManagerClient)
        {
            this.prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        public bool Activate(Guid integrationPartnerUid)
        {
            // The Guid is boxed into the params object array, so the partner identifier travels as
            // the single argument after the method name.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<Boolean>("Activate", integrationPartnerUid);
        }

        public bool IsSMSServiceLicensed()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<Boolean>("IsSMSServiceLicensed");
        }
    }
}
