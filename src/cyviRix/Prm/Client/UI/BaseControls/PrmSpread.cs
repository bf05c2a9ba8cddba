using FarPoint.Win.Spread;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The client's grid: a FarPoint spread.</summary>
    public class PrmSpread : FpSpread
    {
    }
}
