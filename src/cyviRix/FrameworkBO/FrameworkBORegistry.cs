/*
 * A StructureMap registry that maps two service interfaces to their implementations. Neither
 * registration sets a lifecycle, so the container's default lifecycle applies to both.
 */
using cyviRix.FrameworkBO.Interfaces.Util;
using cyviRix.FrameworkBO.Services.NCPDP;
using cyviRix.Prm.Client.Interfaces;
using StructureMap;

namespace cyviRix.FrameworkBO
{
    /// <summary>The services of the business-object framework.</summary>
    public class FrameworkBORegistry : Registry
    {
        public FrameworkBORegistry()
        {
            For<IPrescribeService>().Use<PrescribeService>();
            For<IPrmChartAccessUtilities>().Use<ChartAccessUtilities>();
        }
    }
}
