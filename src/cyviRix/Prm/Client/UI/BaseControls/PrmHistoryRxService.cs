using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The patient's medication history; nothing in this fragment calls it.</summary>
    public class PrmHistoryRxService : IHistoryRxService
    {
    }
}
