// Stand-in for the Neo ORM (third-party, not served by any registry): sort order of a
// PropertyComparer or of an entity list sort.
namespace Neo.Core
{
    /// <summary>
    /// Sort order.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>Smallest first; nulls first.</summary>
        Ascending,

        /// <summary>Largest first; nulls last.</summary>
        Descending
    }
}
