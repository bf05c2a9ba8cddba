// Stand-in for the Neo ORM (third-party, not served by any registry): an in-memory database for
// root object contexts. Its rows live in one DataSet (a table per entity table, tables made empty
// from an entity class with EnsureTable or taken from the first save that brings them); it
// answers fetches by evaluating qualifiers over those rows, applies saved changes by primary key,
// and runs named fetches (stored procedures) through handlers registered by name; a view registered
// by name is derived from its base rows at each fetch, and a trigger registered for a table sees
// the rows each save adds or changes there. It holds no rows of its own making. It is a
// MarshalByRefObject, so one instance can be published with .NET Remoting (an application server
// stand-in does so) and reached from client processes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Neo.Core
{
    /// <summary>
    /// An in-memory database behind object contexts.
    /// </summary>
    public class DataSetDataStore : MarshalByRefObject, IDataStore
    {
        private readonly Dictionary<string, Func<DataSet, object[], DataSet>> namedFetches
            = new Dictionary<string, Func<DataSet, object[], DataSet>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Func<DataSet, DataTable>> views
            = new Dictionary<string, Func<DataSet, DataTable>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Action<DataRow>> triggers
            = new Dictionary<string, Action<DataRow>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// An empty database.
        /// </summary>
        public DataSetDataStore()
            : this(new DataSet("Database"))
        {
        }

        /// <summary>
        /// A database over <paramref name="dataSet"/>'s tables.
        /// </summary>
        public DataSetDataStore(DataSet dataSet)
        {
            DataSet = dataSet;
        }

        /// <summary>
        /// The rows of the database. Callers that change it directly while contexts use the store
        /// should do so inside lock (DataSet).
        /// </summary>
        public DataSet DataSet { get; private set; }

        /// <summary>
        /// The table of <paramref name="entityType"/>, created empty with the class's columns
        /// when it does not exist (missing columns are added to an existing one).
        /// </summary>
        public DataTable EnsureTable(Type entityType)
        {
            lock (DataSet)
            {
                EntityMap map = EntityMap.For(entityType);
                DataTable table = DataSet.Tables[map.TableName];
                if (table == null)
                {
                    table = map.CreateTable();
                    DataSet.Tables.Add(table);
                }
                else
                {
                    map.AddMissingColumns(table);
                }
                return table;
            }
        }

        /// <summary>
        /// Registers the handler of the named fetch (stored procedure) <paramref name="name"/>:
        /// it gets the database DataSet and the call's arguments and returns the result tables,
        /// each named after the entity table its rows belong to (see Select).
        /// </summary>
        public void RegisterNamedFetch(string name, Func<DataSet, object[], DataSet> handler)
        {
            lock (DataSet)
            {
                namedFetches[name] = handler;
            }
        }

        /// <summary>
        /// Registers the view <paramref name="tableName"/>: its fetches are answered from the table
        /// the handler derives from the database's rows, not from a table of that name.
        /// </summary>
        public void RegisterView(string tableName, Func<DataSet, DataTable> view)
        {
            lock (DataSet)
            {
                views[tableName] = view;
            }
        }

        /// <summary>
        /// Registers the trigger of <paramref name="tableName"/>: it gets each row that a save adds
        /// or changes there, before the save is committed.
        /// </summary>
        public void RegisterTrigger(string tableName, Action<DataRow> trigger)
        {
            lock (DataSet)
            {
                triggers[tableName] = trigger;
            }
        }

        /// <summary>
        /// A copy of the rows of <paramref name="tableName"/> in <paramref name="database"/> that
        /// satisfy the qualifier (null: all), for named fetch handlers; an unknown table gives an
        /// empty table of that name.
        /// </summary>
        public static DataTable Select(DataSet database, string tableName, string qualifier, params object[] parameters)
        {
            return Select(database, database.Tables[tableName] ?? new DataTable(tableName), qualifier, parameters);
        }

        private static DataTable Select(DataSet database, DataTable table, string qualifier, object[] parameters)
        {
            QualifierScope scope = new QualifierScope(parameters, (segment, key) =>
                DataRows.Find(database.Tables[EntityMap.RelatedTableName(segment, name => database.Tables.Contains(name))], key, false));
            return DataRows.CopyRows(table, DataRows.Live(table).Where(row => QualifierExpression.Evaluate(qualifier, row, scope)));
        }

        /// <summary>
        /// The rows of a table that satisfy the qualifier text with its parameters.
        /// </summary>
        public DataTable Fetch(string tableName, string qualifier, object[] parameters)
        {
            lock (DataSet)
            {
                Func<DataSet, DataTable> view;
                return views.TryGetValue(tableName, out view) ? Select(DataSet, view(DataSet), qualifier, parameters) : Select(DataSet, tableName, qualifier, parameters);
            }
        }

        /// <summary>
        /// Runs the handler registered for <paramref name="name"/>; changes a handler makes to the
        /// database are kept.
        /// </summary>
        public DataSet FetchNamed(string name, object[] parameters)
        {
            lock (DataSet)
            {
                Func<DataSet, object[], DataSet> handler;
                if (!namedFetches.TryGetValue(name, out handler))
                {
                    throw new NeoException("No named fetch '" + name + "' is registered with the data store.");
                }
                DataSet result = handler(DataSet, parameters ?? new object[0]);
                DataSet.AcceptChanges();
                return result ?? new DataSet();
            }
        }

        /// <summary>
        /// Applies added, modified and deleted rows by primary key and commits them; a table the
        /// database lacks is created from the schema of the changes.
        /// </summary>
        public void Save(DataSet changes)
        {
            lock (DataSet)
            {
                DataRows.ApplyChanges(changes, (tableName, incoming) =>
                {
                    DataTable table = DataSet.Tables[tableName];
                    if (table == null)
                    {
                        table = incoming.Clone();
                        DataSet.Tables.Add(table);
                    }
                    DataRows.AddMissingColumns(table, incoming);
                    return table;
                });
                foreach (KeyValuePair<string, Action<DataRow>> trigger in triggers.Where(t => DataSet.Tables.Contains(t.Key)))
                {
                    foreach (DataRow row in DataSet.Tables[trigger.Key].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified).ToArray())
                    {
                        trigger.Value(row);
                    }
                }
                DataSet.AcceptChanges();
            }
        }

        /// <summary>
        /// Keeps the published instance alive for as long as the process runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
