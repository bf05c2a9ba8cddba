using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>The find control over the KdbHpi find table, in an object context of its own.</summary>
    public class ControlFindKdbHpi : ControlFind
    {
        public ControlFindKdbHpi()
            : base(PrmApplication.ApplicationContext.CreateDefaultObjectContext(), "KdbHpi", true)
        {
        }
    }
}
