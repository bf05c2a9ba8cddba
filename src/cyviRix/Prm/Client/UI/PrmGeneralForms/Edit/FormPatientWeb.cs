using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>Edits a person's access to the patient portal.</summary>
    public class FormPatientWeb : FormEditDataObject
    {
        /// <summary>True when the form offers to give the person access to the patient's data.</summary>
        public bool showAllowAccessToPatientDataButton;

        public FormPatientWeb(PrmDataObject dataObject)
            : base("Patient Portal", dataObject)
        {
        }
    }
}
