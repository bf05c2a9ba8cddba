using cyviRix.Prm.Client.Interfaces;

namespace AppService.Caching.InMemory
{
    /// <summary>The client's cache, held in memory; nothing in this fragment reads or writes it.</summary>
    public class DralanoCache : IDralanoCache
    {
    }
}
