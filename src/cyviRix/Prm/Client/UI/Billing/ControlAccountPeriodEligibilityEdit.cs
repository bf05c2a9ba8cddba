using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Billing
{
    /// <summary>Edits the eligibility of an account period.</summary>
    public class ControlAccountPeriodEligibilityEdit : ControlEditDataObject
    {
    }
}
