using System.Collections.Generic;
using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace FrameworkBO.Util.IntegrationPartners.Common
{
    /// <summary>The outside partners the practice works with.</summary>
    public static class IntegrationPartnerUtil
    {
        /// <summary>The health information exchanges the practice works with now.</summary>
        public static IEnumerable<ListIntegrationPartner> GetActiveHIEPartners(ObjectContext context)
        {
            var fetch = new FetchSpecification<ListIntegrationPartner>();
            fetch.Qualifier = Qualifier.Format("IsHIE = {0} AND Active = {1}", true, true);
            return context.GetObjects<ListIntegrationPartner>(fetch);
        }
    }
}
