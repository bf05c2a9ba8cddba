// Stand-in for the Neo ORM (third-party, not served by any registry): hands out entity maps and
// empty entity lists (ObjectContext.EntityMapFactory, DefaultEntityMapFactory.SharedInstance).
using System;

namespace Neo.Core
{
    /// <summary>
    /// Source of entity maps and of empty entity lists.
    /// </summary>
    public class DefaultEntityMapFactory
    {
        private static readonly DefaultEntityMapFactory Instance = new DefaultEntityMapFactory();

        /// <summary>
        /// The one factory.
        /// </summary>
        public static DefaultEntityMapFactory SharedInstance
        {
            get { return Instance; }
        }

        /// <summary>
        /// The map of an entity class. A type that is not an entity class gives an exception when
        /// <paramref name="throwIfMissing"/> is true and null otherwise.
        /// </summary>
        public IEntityMap GetMap(Type objectType, bool throwIfMissing)
        {
            if (objectType != null && typeof(EntityObject).IsAssignableFrom(objectType))
            {
                return EntityMap.For(objectType);
            }
            if (throwIfMissing)
            {
                throw new NeoException("No entity map for type '" + objectType + "'.");
            }
            return null;
        }

        /// <summary>
        /// A new empty list, bound to no context, that callers fill with Add.
        /// </summary>
        public IEntityObjectList<T> CreateEntityList<T>()
        {
            return new EntityObjectList<T>();
        }
    }
}
