namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Makes object contexts for the client; nothing in this fragment calls it.</summary>
    public interface IPrmObjectContextFactory
    {
    }
}
