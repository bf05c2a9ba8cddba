namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>Writes prescription directions (sig); nothing in this fragment calls it.</summary>
    public interface ISigwriterService
    {
    }
}
