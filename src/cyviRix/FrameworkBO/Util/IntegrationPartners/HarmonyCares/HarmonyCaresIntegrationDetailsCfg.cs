using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace cyviRix.FrameworkBO.Util.IntegrationPartners.HarmonyCares
{
    /// <summary>The settings of the HarmonyCares integration (its row of IntegrationDetailsCfg).</summary>
    public class HarmonyCaresIntegrationDetailsCfg
    {
        private readonly ObjectContext context;

        public HarmonyCaresIntegrationDetailsCfg(ObjectContext context)
        {
            this.context = context;
        }

        /// <summary>True when the practice's settings row says the integration is licensed; false without a row.</summary>
        public bool IsLicensed()
        {
            var fetch = new FetchSpecification<IntegrationDetailsCfg>();
            fetch.Qualifier = Qualifier.Format("Name = {0}", "HarmonyCares");
            IntegrationDetailsCfg cfg = context.GetObject<IntegrationDetailsCfg>(fetch);
            return cfg != null && cfg.Licensed;
        }
    }
}
