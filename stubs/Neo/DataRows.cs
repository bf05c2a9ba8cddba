// Stand-in for the Neo ORM (third-party, not served by any registry): row helpers shared by the
// object contexts and the in-memory data store: find a row by primary key, copy rows between
// tables by column name, and apply a DataSet of changes (added, modified and deleted rows matched
// by primary key) to another DataSet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Neo.Core
{
    /// <summary>
    /// Row operations on DataTables whose primary key column is named in their extended
    /// properties (or is "&lt;Table&gt;Uid"). No DataTable constraints are used, so key columns
    /// may hold DB null (views such as ValidateUser return such rows).
    /// </summary>
    internal static class DataRows
    {
        /// <summary>
        /// The row whose key equals <paramref name="key"/>, preferring a row that is not deleted;
        /// a deleted row is returned only when <paramref name="includeDeleted"/> is true.
        /// </summary>
        public static DataRow Find(DataTable table, object key, bool includeDeleted)
        {
            if (table == null)
            {
                return null;
            }
            string keyColumn = EntityMap.KeyColumnOf(table);
            if (!table.Columns.Contains(keyColumn))
            {
                return null;
            }
            object wanted = QualifierExpression.Coerce(key, table.Columns[keyColumn].DataType);
            if (wanted == null)
            {
                return null;
            }
            DataRow deleted = null;
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Detached)
                {
                    continue;
                }
                if (row.RowState == DataRowState.Deleted)
                {
                    if (deleted == null && wanted.Equals(row[keyColumn, DataRowVersion.Original]))
                    {
                        deleted = row;
                    }
                    continue;
                }
                if (wanted.Equals(row[keyColumn]))
                {
                    return row;
                }
            }
            return includeDeleted ? deleted : null;
        }

        /// <summary>
        /// The rows of a table that are neither deleted nor detached, as a list.
        /// </summary>
        public static List<DataRow> Live(DataTable table)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// A new table with the schema of <paramref name="schema"/> holding the current values of
        /// <paramref name="rows"/>, all unchanged.
        /// </summary>
        public static DataTable CopyRows(DataTable schema, IEnumerable<DataRow> rows)
        {
            DataTable result = schema.Clone();
            foreach (DataRow row in rows)
            {
                result.Rows.Add(row.ItemArray);
            }
            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Copies the values of <paramref name="from"/> (in <paramref name="version"/>) into the
        /// columns of <paramref name="to"/> that have the same name, converted to their types.
        /// </summary>
        public static void CopyValues(DataRow from, DataRowVersion version, DataRow to)
        {
            foreach (DataColumn column in from.Table.Columns)
            {
                if (to.Table.Columns.Contains(column.ColumnName))
                {
                    object value = from[column, version];
                    Type targetType = to.Table.Columns[column.ColumnName].DataType;
                    if (value != DBNull.Value && value.GetType() != targetType)
                    {
                        value = QualifierExpression.Coerce(value, targetType);
                    }
                    if (!Equals(to[column.ColumnName], value))
                    {
                        to[column.ColumnName] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the columns of <paramref name="incoming"/> that <paramref name="table"/> lacks.
        /// </summary>
        public static void AddMissingColumns(DataTable table, DataTable incoming)
        {
            foreach (DataColumn column in incoming.Columns)
            {
                if (!table.Columns.Contains(column.ColumnName))
                {
                    table.Columns.Add(column.ColumnName, column.DataType);
                }
            }
            if (table.ExtendedProperties[EntityMap.PrimaryKeyProperty] == null && incoming.ExtendedProperties[EntityMap.PrimaryKeyProperty] != null)
            {
                table.ExtendedProperties[EntityMap.PrimaryKeyProperty] = incoming.ExtendedProperties[EntityMap.PrimaryKeyProperty];
            }
        }

        /// <summary>
        /// Applies the added, modified and deleted rows of <paramref name="changes"/> to the tables
        /// that <paramref name="ensureTable"/> gives for each table name; the target rows are left
        /// with pending changes (the caller accepts them or not).
        /// </summary>
        public static void ApplyChanges(DataSet changes, Func<string, DataTable, DataTable> ensureTable)
        {
            foreach (DataTable changed in changes.Tables)
            {
                if (changed.Rows.Count == 0)
                {
                    continue;
                }
                DataTable target = ensureTable(changed.TableName, changed);
                string keyColumn = EntityMap.KeyColumnOf(target);
                foreach (DataRow row in changed.Rows)
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                        {
                            DataRow existing = Find(target, row[keyColumn], false);
                            if (existing == null)
                            {
                                existing = target.NewRow();
                                CopyValues(row, DataRowVersion.Current, existing);
                                target.Rows.Add(existing);
                            }
                            else
                            {
                                CopyValues(row, DataRowVersion.Current, existing);
                            }
                            break;
                        }

                        case DataRowState.Modified:
                        {
                            DataRow existing = Find(target, row[keyColumn, DataRowVersion.Original], false)
                                ?? AddUnchanged(target, row);
                            CopyValues(row, DataRowVersion.Current, existing);
                            break;
                        }

                        case DataRowState.Deleted:
                        {
                            DataRow existing = Find(target, row[keyColumn, DataRowVersion.Original], false)
                                ?? AddUnchanged(target, row);
                            existing.Delete();
                            break;
                        }
                    }
                }
            }
        }

        private static DataRow AddUnchanged(DataTable target, DataRow original)
        {
            DataRow row = target.NewRow();
            CopyValues(original, DataRowVersion.Original, row);
            target.Rows.Add(row);
            row.AcceptChanges();
            return row;
        }

        /// <summary>
        /// Orders by several comparers in turn.
        /// </summary>
        internal sealed class CompositeComparer : IComparer
        {
            private readonly IComparer[] comparers;

            public CompositeComparer(IComparer[] comparers)
            {
                this.comparers = comparers;
            }

            public int Compare(object x, object y)
            {
                foreach (IComparer comparer in comparers)
                {
                    int result = comparer.Compare(x, y);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                return 0;
            }
        }
    }
}
