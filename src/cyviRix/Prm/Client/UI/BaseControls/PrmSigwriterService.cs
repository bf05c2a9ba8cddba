using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Writes prescription directions (sig); nothing in this fragment calls it.</summary>
    public class PrmSigwriterService : ISigwriterService
    {
    }
}
