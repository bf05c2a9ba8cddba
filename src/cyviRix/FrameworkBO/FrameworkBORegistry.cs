using StructureMap;

namespace cyviRix.FrameworkBO
{
    /// <summary>The services of the business-object framework; this fragment holds none that are resolved.</summary>
    public class FrameworkBORegistry : Registry
    {
    }
}
