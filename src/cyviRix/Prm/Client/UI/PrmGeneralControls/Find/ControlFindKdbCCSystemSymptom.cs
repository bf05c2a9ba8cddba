using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the KdbCCSystemSymptom find table, in an object context of its own.</summary>
    public class ControlFindKdbCCSystemSymptom : ControlFind
    {
        public ControlFindKdbCCSystemSymptom()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "KdbCCSystemSymptom", true)
        {
        }
    }
}
