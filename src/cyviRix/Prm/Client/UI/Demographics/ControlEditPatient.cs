using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;

namespace cyviRix.Prm.Client.UI.Demographics
{
    /// <summary>
    /// Edits a patient; the patient's person is edited in its <see cref="ControlPerson"/>.
    /// </summary>
    public class ControlEditPatient : PrmDOUserControl
    {
        public ControlEditPatient()
        {
            ControlPerson = new ControlPerson { Name = "controlPerson", Dock = DockStyle.Fill };
            Controls.Add(ControlPerson);
        }

        /// <summary>The control editing the patient's person.</summary>
        public ControlPerson ControlPerson { get; private set; }
    }
}
