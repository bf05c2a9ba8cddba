using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Demographics
{
    /// <summary>The ribbon tool bar of the patient's additional demographics (none are part of this fragment).</summary>
    public class AdditionalDemoRibbon : UserControl
    {
        public AdditionalDemoRibbon(PrmDOForm form, Guid patientUid)
        {
            Width = 120;
        }
    }
}
