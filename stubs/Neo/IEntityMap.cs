// Stand-in for the Neo ORM (third-party, not served by any registry): the mapping of one entity
// class to its table, as handed out by the entity map factory.
using System;

namespace Neo.Core
{
    /// <summary>
    /// Mapping of an entity class to a table.
    /// </summary>
    public interface IEntityMap
    {
        /// <summary>
        /// The entity class.
        /// </summary>
        Type ObjectType { get; }

        /// <summary>
        /// The table the class maps to.
        /// </summary>
        string TableName { get; }

        /// <summary>
        /// The primary key column (a Guid).
        /// </summary>
        string PrimaryKey { get; }

        /// <summary>
        /// Maximum length of a string property's column, or -1 when it is not limited.
        /// </summary>
        int GetPropertyMaxSize(string propertyName);
    }
}
