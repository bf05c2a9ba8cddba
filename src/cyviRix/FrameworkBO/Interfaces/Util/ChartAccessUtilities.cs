using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.FrameworkBO.Interfaces.Util
{
    /// <summary>Restricted-chart access checks; nothing in this fragment calls it.</summary>
    public class ChartAccessUtilities : IPrmChartAccessUtilities
    {
    }
}
