using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the KdbPESymptomDescription find table, in an object context of its own.</summary>
    public class ControlFindKdbPESymptomDescription : ControlFind
    {
        public ControlFindKdbPESymptomDescription()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "KdbPESymptomDescription", true)
        {
        }
    }
}
