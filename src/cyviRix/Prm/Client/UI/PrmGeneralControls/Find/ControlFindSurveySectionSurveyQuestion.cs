using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the SurveySectionSurveyQuestion find table, in an object context of its own.</summary>
    public class ControlFindSurveySectionSurveyQuestion : ControlFind
    {
        public ControlFindSurveySectionSurveyQuestion()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "SurveySectionSurveyQuestion", true)
        {
        }
    }
}
