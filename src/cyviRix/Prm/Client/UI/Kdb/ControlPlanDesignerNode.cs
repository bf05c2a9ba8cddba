using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Kdb
{
    /// <summary>Place of the Diagnosis Plan designer in the list editor; the designer itself is not part of this client.</summary>
    public class ControlPlanDesignerNode : PrmDOUserControl
    {
    }
}
