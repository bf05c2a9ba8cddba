using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the KdbQuestionAnswer find table, in an object context of its own.</summary>
    public class ControlFindKdbQuestionAnswer : ControlFind
    {
        public ControlFindKdbQuestionAnswer()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "KdbQuestionAnswer", true)
        {
        }
    }
}
