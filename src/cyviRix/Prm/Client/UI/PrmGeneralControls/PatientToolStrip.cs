using System;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>
    /// The tool strip of a patient's screens: the patient's buttons, less the one of the screen showing it.
    /// </summary>
    public class PatientToolStrip : PrmToolStrip
    {
        /// <summary>The button a screen leaves out because it is that screen.</summary>
        public enum HideButtonsEnum
        {
            None,
            PatientCalendar
        }

        private PatientToolStrip(PrmDOForm parentForm, Guid patientUid, HideButtonsEnum hide)
        {
            Name = "PatientToolStrip";
            PatientUid = patientUid;
            Items.Add(new PrmToolStripButton("Demographics", (s, e) => MainMenu.OpenPatientDemographics(parentForm, patientUid)));
        }

        /// <summary>The patient whose screens the strip opens.</summary>
        public Guid PatientUid { get; private set; }

        /// <summary>Adds the patient's tool strip to the top of the form.</summary>
        public static PatientToolStrip AddPatientToolStrip(PrmDOForm parentForm, Guid personUid, Guid appointmentUid, Guid visitUid, Guid accountUid, HideButtonsEnum hide)
        {
            var toolStrip = new PatientToolStrip(parentForm, personUid, hide);
            parentForm.ToolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
            return toolStrip;
        }
    }
}
