/*
 * Registers with StructureMap the single service mapping that these base controls add to the
 * client's container.
 */
using cyviRix.Prm.Client.Interfaces;
using StructureMap;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The services of the base controls.</summary>
    public class PrmClientUIBaseControlsRegistry : Registry
    {
        public PrmClientUIBaseControlsRegistry()
        {
            // Resolving IPrmTextControl from the container then yields a PrmTXTextControl
            // instance.
            For<IPrmTextControl>().Use<PrmTXTextControl>();
        }
    }
}
