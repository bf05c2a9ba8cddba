using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the KdbPEParentSystem find table, in an object context of its own.</summary>
    public class ControlFindKdbPEParentSystem : ControlFind
    {
        public ControlFindKdbPEParentSystem()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "KdbPEParentSystem", true)
        {
        }
    }
}
