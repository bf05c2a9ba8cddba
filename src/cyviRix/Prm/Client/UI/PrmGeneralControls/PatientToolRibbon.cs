using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.Data;
using BO = cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>The patient's ribbon tool bar: it shows the patient and the patient's alerts.</summary>
    public class PatientToolRibbon : UserControl
    {
        private readonly Label label = new Label { Name = "label", Dock = DockStyle.Fill };
        private readonly Guid patientUid;

        /// <summary>How long the tool bar shows the patient.</summary>
        public enum PatientToolBarModeType
        {
            /// <summary>Once, for the screen it is on.</summary>
            OneTime
        }

        public PatientToolRibbon(Guid patientUid, PatientToolBarModeType mode)
        {
            this.patientUid = patientUid;
            Width = 240;
            Controls.Add(label);
        }

        /// <summary>Shows the patient as captions show it.</summary>
        public void LoadPatientAlerts()
        {
            using (var context = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                BO.Patient patient = new BO.PatientFactory(context).FindObject(patientUid);
                label.Text = patient == null ? "" : patient.Caption;
            }
        }
    }
}
