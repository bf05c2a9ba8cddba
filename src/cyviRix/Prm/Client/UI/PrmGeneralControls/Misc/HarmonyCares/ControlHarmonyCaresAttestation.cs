using System.Threading.Tasks;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using cyviRix.Prm.Client.UI.BaseControls;
using BO = cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.HarmonyCares
{
    /// <summary>
    /// Plain stand-in for the HarmonyCares attestation slider (the partner's attestation service is
    /// outside this fragment): docked on the form, it names the patient the attestation is for.
    /// </summary>
    public class ControlHarmonyCaresAttestation : UserControl
    {
        private readonly Label label = new Label { Name = "label", Dock = DockStyle.Fill };
        private BO.Patient patient;

        public ControlHarmonyCaresAttestation()
        {
            Controls.Add(label);
        }

        public void AttachSliderToForm(PrmDOForm form, PrmToolStripMenuItem menu)
        {
            form.ToolStripContainer.DockingManager.AddControlWithState(this, State.DockLeft, "HarmonyCares Attestation");
        }

        public Task LoadDataAsync(BO.Patient patient)
        {
            this.patient = patient;
            return Task.FromResult(0);
        }

        public void LoadUI()
        {
            label.Text = "Attestation for " + patient.Person.FullName;
        }
    }
}
