using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A visit's prescriptions; nothing in this fragment calls it.</summary>
    public class PrmVisitRxService : IVisitRxService
    {
    }
}
