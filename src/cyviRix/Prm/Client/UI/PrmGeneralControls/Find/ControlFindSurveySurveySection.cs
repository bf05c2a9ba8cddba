using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the SurveySurveySection find table, in an object context of its own.</summary>
    public class ControlFindSurveySurveySection : ControlFind
    {
        public ControlFindSurveySurveySection()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "SurveySurveySection", true)
        {
        }
    }
}
