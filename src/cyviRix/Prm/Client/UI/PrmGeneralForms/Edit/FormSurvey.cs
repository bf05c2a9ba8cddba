using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>Edits a questionnaire given to a patient.</summary>
    public class FormSurvey : FormEditDataObject
    {
        public FormSurvey(PrmDataObject dataObject)
            : base("Questionnaire", dataObject)
        {
        }
    }
}
