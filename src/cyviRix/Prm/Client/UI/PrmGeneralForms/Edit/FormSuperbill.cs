using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>The superbill of a patient's stay at another site (the superbill editor is not part of this fragment).</summary>
    public class FormSuperbill : PrmDOForm
    {
        public FormSuperbill(HospitalRound hospitalRound)
        {
            HospitalRound = hospitalRound;
            Name = "FormSuperbill";
            Text = "Superbill";
            toolStripContainer.ContentPanel.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Stay " + hospitalRound.HospitalRoundUid });
        }

        public HospitalRound HospitalRound { get; private set; }
    }
}
