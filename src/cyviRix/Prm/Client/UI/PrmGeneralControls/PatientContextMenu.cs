using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Scheduler;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>
    /// The patient and appointment actions a context menu offers for a patient, an appointment or a visit.
    /// </summary>
    public class PatientContextMenu
    {
        private readonly PrmDOForm parentForm;
        private readonly Guid patientUid;
        private readonly Guid appointmentUid;

        public PatientContextMenu(PrmDOForm parentForm, Guid patientUid, Guid appointmentUid, Guid visitUid)
        {
            this.parentForm = parentForm;
            this.patientUid = patientUid;
            this.appointmentUid = appointmentUid;
        }

        /// <summary>Adds the actions to the menu.</summary>
        public void AppendMenu(PrmContextMenu menu)
        {
            if (appointmentUid != Guid.Empty)
            {
                menu.Add(new PrmToolStripMenuItem("Edit Appointment", (s, e) => ControlAppointmentEdit.ModifyAppointment(parentForm, appointmentUid, true)));
            }
            if (patientUid != Guid.Empty)
            {
                menu.Add(new PrmToolStripMenuItem("Patient Demographics", (s, e) => MainMenu.OpenPatientDemographics(parentForm, patientUid)));
            }
        }
    }
}
