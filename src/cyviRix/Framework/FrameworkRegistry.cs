using StructureMap;

namespace cyviRix.Framework
{
    /// <summary>The services of the framework layer; this fragment holds none that are resolved.</summary>
    public class FrameworkRegistry : Registry
    {
    }
}
