// Stand-in for the Neo ORM (third-party, not served by any registry): finds entity objects of a
// class known only at run time (the untyped factory); the typed factories derive from
// ObjectFactory<T>.
using System;

namespace Neo.Core
{
    /// <summary>
    /// Finds objects of one entity class in a context.
    /// </summary>
    public class ObjectFactory
    {
        /// <summary>
        /// A factory for objects of <paramref name="entityType"/> in <paramref name="context"/>.
        /// </summary>
        public ObjectFactory(ObjectContext context, Type entityType)
        {
            Context = context;
            EntityMap = Neo.Core.EntityMap.For(entityType);
        }

        /// <summary>
        /// The context the objects belong to.
        /// </summary>
        public ObjectContext Context { get; private set; }

        /// <summary>
        /// The map of the entity class.
        /// </summary>
        public IEntityMap EntityMap { get; private set; }

        /// <summary>
        /// The first object that satisfies the qualifier, read through to the parent or data
        /// store; null when none does.
        /// </summary>
        public IEntityObject FindFirst(string qualifier, params object[] parameters)
        {
            IEntityObjectList list = Context.GetObjects(new FetchSpecification(EntityMap) { Qualifier = Qualifier.Format(qualifier, parameters) }, false, GetObjectsRules.RefreshAll, 1);
            foreach (IEntityObject item in list)
            {
                return item;
            }
            return null;
        }
    }
}
