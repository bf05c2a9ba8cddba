using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Makes object contexts for the client; nothing in this fragment calls it.</summary>
    public class PrmObjectContextFactory : IPrmObjectContextFactory
    {
    }
}
