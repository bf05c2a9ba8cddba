// Stand-in for the product's application server: the SMS service (ISmsClientEndpoint) and the
// patient responsibility estimator's licence (IPatientResponsibilityEstimatorEndpoint). The
// licence server is not rebuilt and always refuses, so the SMS service cannot be activated.
namespace ApplicationServerStandIn
{
    /// <summary>Licence answers (always refused) and SMS activation behind them.</summary>
    public static class SmsTasks
    {
        /// <summary>The licence server's answer: no licence.</summary>
        public const bool Licensed = false;

        public static void Register(TaskServer server)
        {
            EndpointTasks.On(server, "ISmsClientEndpoint", "IsSMSServiceLicensed", call => Licensed);
            // args: integration partner.
            EndpointTasks.On(server, "ISmsClientEndpoint", "Activate", call =>
            {
                if (!Licensed)
                {
                    return false;
                }
                EndpointTasks.SetSetting(call, "SmsIntegrationPartnerUid", call.Args[0]);
                return true;
            });
            EndpointTasks.On(server, "IPatientResponsibilityEstimatorEndpoint", "IsLicensed", call => Licensed);
        }

        /// <summary>The SMS service is licensed and has a partner.</summary>
        public static bool IsActive(TaskCall call)
        {
            return Licensed && !string.IsNullOrEmpty(EndpointTasks.Setting(call, "SmsIntegrationPartnerUid"));
        }
    }
}
