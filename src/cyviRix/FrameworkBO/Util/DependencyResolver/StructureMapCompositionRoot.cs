/*
 * Wraps a StructureMap container as an ICompositionRoot and passes each lookup straight to the
 * container. The root owns the container, so after Dispose, lookups go to a disposed container.
 */
using System;
using StructureMap;

namespace cyviRix.FrameworkBO.Util.DependencyResolver
{
    /// <summary>A composition root over a StructureMap container; disposing it disposes the container.</summary>
    public class StructureMapCompositionRoot : ICompositionRoot, IDisposable
    {
        private readonly IContainer container;

        public StructureMapCompositionRoot(IContainer container)
        {
            this.container = container;
        }

        public T GetInstance<T>() where T : class
        {
            return container.GetInstance<T>();
        }

        public object GetInstance(Type type)
        {
            return container.GetInstance(type);
        }

        public void Dispose()
        {
            container.Dispose();
        }
    }
}
