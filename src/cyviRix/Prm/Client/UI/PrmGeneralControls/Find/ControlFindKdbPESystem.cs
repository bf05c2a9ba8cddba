using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the KdbPESystem find table, in an object context of its own.</summary>
    public class ControlFindKdbPESystem : ControlFind
    {
        public ControlFindKdbPESystem()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "KdbPESystem", true)
        {
        }
    }
}
