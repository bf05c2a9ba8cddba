using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.Billing
{
    /// <summary>The billing ribbon tool bar (the billing screens are not part of this fragment).</summary>
    public class BillingRibbon : UserControl
    {
        public BillingRibbon()
        {
            Width = 120;
        }
    }
}
