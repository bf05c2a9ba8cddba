// Stand-in for the Neo ORM (third-party, not served by any registry): options of
// ObjectContext.GetObjects(FetchSpecification, bool, GetObjectsRules, int). The stand-in always
// reads through to the data store, so the rule changes nothing.
namespace Neo.Core
{
    /// <summary>
    /// How GetObjects treats objects already in the context.
    /// </summary>
    public enum GetObjectsRules
    {
        /// <summary>Refresh every fetched object from the data store.</summary>
        RefreshAll = 1
    }
}
