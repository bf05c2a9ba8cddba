/*
 * Answers whether the patient responsibility estimator is licensed. It forwards the name
 * "IsLicensed" with no arguments to the synchronous task client typed on
 * IPatientResponsibilityEstimatorEndpoint and returns the bool it yields.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.Prm.Client.Interfaces;

namespace Prm.Client.ClientEndpoints
{
    public class PrmPatientResponsibilityEstimatorEndpoint : IPatientResponsibilityEstimatorEndpoint
    {
        private readonly IPrmSyncTaskManagerClient<IPatientResponsibilityEstimatorEndpoint> prmSyncTaskManagerClient;

        public PrmPatientResponsibilityEstimatorEndpoint(IPrmSyncTaskManagerClient<IPatientResponsibilityEstimatorEndpoint> prmSyncTaskManagerClient)
        {
            this.prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }
        public bool IsLicensed()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("IsLicensed");
        }
    }
}
