using System.Collections.Generic;
using StructureMap;

namespace cyviRix.FrameworkBO.Util.DependencyResolver
{
    /// <summary>Builds StructureMap containers.</summary>
    public static class StructureMapResolver
    {
        /// <summary>A container holding the registrations of every registry, in order.</summary>
        public static IContainer CreateContainer(List<Registry> registries)
        {
            return new Container(configuration => registries.ForEach(configuration.AddRegistry));
        }
    }
}
