// Stand-in for the Neo ORM (third-party, not served by any registry): the contract between a
// root ObjectContext and the database behind it. Every argument and result is serializable
// (strings, object[], DataTable, DataSet) so the store can sit in another process and be reached
// over .NET Remoting. An ObjectContext implements it too, so a child context uses its parent
// through the same three calls.
using System.Data;

namespace Neo.Core
{
    /// <summary>
    /// A database as the object contexts see it: fetch rows, run named fetches, save changes.
    /// </summary>
    public interface IDataStore
    {
        /// <summary>
        /// Returns the rows of <paramref name="tableName"/> that satisfy the qualifier text (with
        /// {0}, {1}, ... bound to <paramref name="parameters"/>); a null qualifier returns every
        /// row. The result is a new table named after the table; it has no rows (and possibly no
        /// columns) when the store does not know the table.
        /// </summary>
        DataTable Fetch(string tableName, string qualifier, object[] parameters);

        /// <summary>
        /// Runs the named fetch (stored procedure) <paramref name="name"/> with its arguments and
        /// returns its result tables, each named after the entity table its rows belong to.
        /// </summary>
        DataSet FetchNamed(string name, object[] parameters);

        /// <summary>
        /// Applies the added, modified and deleted rows of <paramref name="changes"/> (as made by
        /// DataSet.GetChanges), matching rows by primary key.
        /// </summary>
        void Save(DataSet changes);
    }
}
