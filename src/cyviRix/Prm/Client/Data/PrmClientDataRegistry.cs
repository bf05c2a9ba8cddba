using cyviRix.Framework.Context;
using StructureMap;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>The client's data services.</summary>
    public class PrmClientDataRegistry : Registry
    {
        public PrmClientDataRegistry()
        {
            // The application context gives the connection that is current at each call.
            For<IClientRuntimeContextProvider>().Use(PrmApplication.ApplicationContext);
        }
    }
}
