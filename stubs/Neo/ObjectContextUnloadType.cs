// Stand-in for the Neo ORM (third-party, not served by any registry): for the span of a using
// block, rows of one class that the context already holds are read again before use once the
// block ends, so an editor opened inside it leaves no stale copies behind.
using System;

namespace Neo.Core.Util
{
    /// <summary>
    /// Marks the class's table of the context as not loaded when disposed.
    /// </summary>
    public sealed class ObjectContextUnloadType : IDisposable
    {
        private readonly ObjectContext context;
        private readonly Type entityType;

        public ObjectContextUnloadType(ObjectContext context, Type entityType)
        {
            this.context = context;
            this.entityType = entityType;
        }

        public void Dispose()
        {
            context.UnMarkAsLoaded(entityType);
        }
    }
}
