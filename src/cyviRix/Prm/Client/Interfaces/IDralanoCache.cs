namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>The client's cache; nothing in this fragment reads or writes it.</summary>
    public interface IDralanoCache
    {
    }
}
