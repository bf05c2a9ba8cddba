// Stand-in for the Neo ORM (third-party, not served by any registry): a scope in which the tables
// of some entity classes count as not loaded in a context, so the objects of those classes used in
// the scope (lookup lists an editor picks from, for example) are read again from the parent or data
// store, and again after the scope ends.
using System;

namespace Neo.Core.Util
{
    public class ObjectContextUnloadType : IDisposable
    {
        private readonly ObjectContext context;

        private readonly Type[] entityTypes;

        public ObjectContextUnloadType(ObjectContext context, params Type[] entityTypes)
        {
            this.context = context;
            this.entityTypes = entityTypes;
            Unload();
        }

        public void Dispose()
        {
            if (!context.IsDisposed)
            {
                Unload();
            }
        }

        private void Unload()
        {
            foreach (Type entityType in entityTypes)
            {
                context.UnMarkAsLoaded(entityType);
            }
        }
    }
}
