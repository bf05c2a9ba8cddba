using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the KdbRosSystemSymptom find table, in an object context of its own.</summary>
    public class ControlFindKdbRosSystemSymptom : ControlFind
    {
        public ControlFindKdbRosSystemSymptom()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "KdbRosSystemSymptom", true)
        {
        }
    }
}
