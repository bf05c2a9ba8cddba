using StructureMap;

namespace cyviRix.Prm.Client.UI
{
    /// <summary>The services of the client's windows and controls; this fragment holds none that are resolved.</summary>
    public class PrmClientUIRegistry : Registry
    {
    }
}
