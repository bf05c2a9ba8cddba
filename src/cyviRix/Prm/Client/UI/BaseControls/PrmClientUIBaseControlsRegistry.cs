using StructureMap;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The services of the base controls; this fragment holds none that are resolved.</summary>
    public class PrmClientUIBaseControlsRegistry : Registry
    {
    }
}
