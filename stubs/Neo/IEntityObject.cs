// Stand-in for the Neo ORM (third-party, not served by any registry): what every entity object
// offers (callers test for it by name, "Neo.Core.IEntityObject").
using System.Data;

namespace Neo.Core
{
    /// <summary>
    /// An object over one row of an object context.
    /// </summary>
    public interface IEntityObject
    {
        /// <summary>
        /// The row holding the object's values.
        /// </summary>
        DataRow Row { get; }

        /// <summary>
        /// The context the row belongs to.
        /// </summary>
        ObjectContext Context { get; }
    }
}
