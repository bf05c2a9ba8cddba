using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.Edit
{
    /// <summary>Shows a questionnaire given to a patient and its answers.</summary>
    public class FormSurveyView : FormEditDataObject
    {
        public FormSurveyView(PrmDataObject dataObject)
            : base("Questionnaire", dataObject)
        {
        }
    }
}
