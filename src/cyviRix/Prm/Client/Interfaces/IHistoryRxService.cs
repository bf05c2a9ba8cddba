namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>The patient's medication history; nothing in this fragment calls it.</summary>
    public interface IHistoryRxService
    {
    }
}
