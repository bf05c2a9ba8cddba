using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the SurveyQuestionSurveyAnswer find table, in an object context of its own.</summary>
    public class ControlFindSurveyQuestionSurveyAnswer : ControlFind
    {
        public ControlFindSurveyQuestionSurveyAnswer()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "SurveyQuestionSurveyAnswer", true)
        {
        }
    }
}
