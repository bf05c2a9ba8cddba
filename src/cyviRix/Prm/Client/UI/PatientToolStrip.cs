using System;
using cyviRix.Prm.Client.UI.BaseControls;
using BO = cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>The tool strip that shows a screen's patient (and, unless hidden, buttons to go to the patient's other screens).</summary>
    public class PatientToolStrip : PrmToolStrip
    {
        private readonly System.Windows.Forms.ToolStripLabel labelPatient = new System.Windows.Forms.ToolStripLabel { Name = "labelPatient" };

        /// <summary>Buttons the strip leaves out.</summary>
        [Flags]
        public enum HideButtonsEnum
        {
            None = 0,
            NavigationButtons = 1,
            PatientCalendar = 2
        }

        private PatientToolStrip()
        {
            Name = "patientToolStrip";
            Items.Add(labelPatient);
        }

        /// <summary>Adds the patient's tool strip to the form's top panel.</summary>
        public static PatientToolStrip AddPatientToolStrip(PrmFormBrowser form, Guid patientUid, HideButtonsEnum hideButtons)
        {
            var strip = new PatientToolStrip();
            BO.Patient patient = new BO.PatientFactory(form.ObjectContext).FindObject(patientUid);
            if (patient != null)
            {
                strip.ReloadPatientToolStrip(patient);
            }
            form.ToolStripContainer.TopToolStripPanel.Controls.Add(strip);
            return strip;
        }

        /// <summary>Shows the patient as captions show it.</summary>
        /// <summary>Adds the patient's tool strip, with a Demographics button, to the form's top panel.</summary>
        public static PatientToolStrip AddPatientToolStrip(PrmDOForm parentForm, Guid personUid, Guid appointmentUid, Guid visitUid, Guid accountUid, HideButtonsEnum hideButtons)
        {
            var strip = new PatientToolStrip();
            BO.Patient patient = new BO.PatientFactory(parentForm.ObjectContext).FindObject(personUid);
            if (patient != null)
            {
                strip.ReloadPatientToolStrip(patient);
            }
            strip.Items.Add(new PrmToolStripButton("Demographics", (s, e) => MainMenu.OpenPatientDemographics(parentForm, personUid)));
            parentForm.ToolStripContainer.TopToolStripPanel.Controls.Add(strip);
            return strip;
        }

        public void ReloadPatientToolStrip(BO.Patient patient)
        {
            labelPatient.Text = patient.Caption;
        }
    }
}
