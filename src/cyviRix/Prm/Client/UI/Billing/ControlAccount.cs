using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Billing
{
    /// <summary>Edits an account.</summary>
    public class ControlAccount : ControlEditDataObject
    {
    }
}
