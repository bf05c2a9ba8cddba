using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit
{
    /// <summary>Edits a pharmacy.</summary>
    public class ControlPharmacy : ControlEditDataObject
    {
    }
}
