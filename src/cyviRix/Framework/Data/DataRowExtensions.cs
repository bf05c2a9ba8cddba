using System;
using System.Data;

namespace cyviRix.Framework.Data
{
    public static class DataRowExtensions
    {
        /// <summary>The column's value converted to T, or the default when the column is missing or null.</summary>
        public static T GetRowValue<T>(this DataRow row, string column, T defaultValue)
        {
            if (!row.Table.Columns.Contains(column) || row.IsNull(column))
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(row[column], typeof(T));
        }
    }
}
