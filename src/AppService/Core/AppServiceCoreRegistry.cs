using StructureMap;

namespace AppService.Core
{
    /// <summary>The services of the application-service core; this fragment holds none that are resolved.</summary>
    public class AppServiceCoreRegistry : Registry
    {
    }
}
