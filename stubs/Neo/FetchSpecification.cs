// Stand-in for the Neo ORM (third-party, not served by any registry): what to fetch: the entity
// class (or its map), a qualifier, sort orderings and a row limit. Spans and large-property lists
// are kept for the callers but not needed: relations load when used and no column is left out.
using System;

namespace Neo.Core
{
    /// <summary>
    /// A description of a fetch of entity objects of one class.
    /// </summary>
    public class FetchSpecification
    {
        /// <summary>
        /// A fetch of objects of <paramref name="entityType"/>.
        /// </summary>
        public FetchSpecification(Type entityType)
            : this(Neo.Core.EntityMap.For(entityType))
        {
        }

        /// <summary>
        /// A fetch of objects of the class of <paramref name="entityMap"/>.
        /// </summary>
        public FetchSpecification(IEntityMap entityMap)
        {
            EntityMap = entityMap;
        }

        /// <summary>
        /// The map of the fetched class.
        /// </summary>
        public IEntityMap EntityMap { get; private set; }

        /// <summary>
        /// The condition; null fetches every object.
        /// </summary>
        public Qualifier Qualifier { get; set; }

        /// <summary>
        /// The sort order, applied in turn; null leaves table order.
        /// </summary>
        public PropertyComparer[] SortOrderings { get; set; }

        /// <summary>
        /// Relation paths to load with the objects (ignored: relations load on use).
        /// </summary>
        public string[] Spans { get; set; }

        /// <summary>
        /// Large columns to load (ignored: every column is loaded).
        /// </summary>
        public string[] IncludeLargeProperties { get; set; }

        /// <summary>
        /// At most this many objects (after sorting); 0 or less means no limit.
        /// </summary>
        public int FetchLimit { get; set; }
    }
}
