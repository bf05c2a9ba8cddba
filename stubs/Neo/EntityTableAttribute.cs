// Stand-in for the Neo ORM (third-party, not served by any registry): overrides the mapping of an
// entity class to its table. By convention the table is named after the class and the primary key
// column is "<ClassName>Uid" (a Guid), lookup lists dropping their "List" prefix (ListCalendar is
// keyed by CalendarUid); views and 1:1 extension tables keyed by another uid (for example a view
// keyed by PersonUid) name their table and key with this attribute.
using System;

namespace Neo.Core
{
    /// <summary>
    /// Names the table and/or primary key column of an entity class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class EntityTableAttribute : Attribute
    {
        /// <summary>
        /// Maps the class to the table of the class's own name.
        /// </summary>
        public EntityTableAttribute()
        {
        }

        /// <summary>
        /// Maps the class to <paramref name="tableName"/>.
        /// </summary>
        public EntityTableAttribute(string tableName)
        {
            TableName = tableName;
        }

        /// <summary>
        /// Table name; null means the class name.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Primary key column (a Guid); null means the conventional "&lt;TableName&gt;Uid"
        /// ("List" prefix dropped).
        /// </summary>
        public string PrimaryKey { get; set; }
    }
}
