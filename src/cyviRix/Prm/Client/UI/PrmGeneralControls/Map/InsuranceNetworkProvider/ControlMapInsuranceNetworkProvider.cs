using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Map.InsuranceNetworkProvider
{
    /// <summary>Place of the insurance network map in the list editor; the map itself is not part of this client.</summary>
    public class ControlMapInsuranceNetworkProvider : PrmDOUserControl
    {
    }
}
