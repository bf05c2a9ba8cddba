using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Kdb
{
    /// <summary>Place of the CC and HPI designer in the list editor; the designer itself is not part of this client.</summary>
    public class ControlKdbDesignerCCHpi : PrmDOUserControl
    {
    }
}
