using ZedGraph;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The client's chart: a ZedGraph control.</summary>
    public class PrmChartControl : ZedGraphControl
    {
    }
}
