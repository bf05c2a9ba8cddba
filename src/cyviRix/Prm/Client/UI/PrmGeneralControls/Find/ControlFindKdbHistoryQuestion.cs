using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the KdbHistoryQuestion find table, in an object context of its own.</summary>
    public class ControlFindKdbHistoryQuestion : ControlFind
    {
        public ControlFindKdbHistoryQuestion()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "KdbHistoryQuestion", true)
        {
        }
    }
}
