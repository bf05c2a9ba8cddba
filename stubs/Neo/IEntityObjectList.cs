// Stand-in for the Neo ORM (third-party, not served by any registry): the untyped view of an
// entity list, as returned by the ObjectContext calls whose entity class is only known at run
// time (callers cast it to IEntityObjectList<T>).
using System.Collections;

namespace Neo.Core
{
    /// <summary>
    /// A list of entity objects, untyped.
    /// </summary>
    public interface IEntityObjectList : IList
    {
        /// <summary>
        /// Number of objects.
        /// </summary>
        new int Count { get; }

        /// <summary>
        /// Sorts the list in place (stable).
        /// </summary>
        void Sort(IComparer comparer);
    }
}
