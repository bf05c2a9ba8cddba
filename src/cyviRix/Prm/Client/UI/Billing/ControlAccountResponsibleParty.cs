using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Billing
{
    /// <summary>Edits an account's responsible party.</summary>
    public class ControlAccountResponsibleParty : ControlEditDataObject
    {
    }
}
