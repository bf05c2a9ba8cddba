// Stand-in for the Neo ORM (third-party, not served by any registry): the object context. It keeps
// its rows in a DataSet and hands out entity objects over them. A root context sits on an
// IDataStore (for example a DataSetDataStore reached over .NET Remoting); a child context sits on
// its parent context, which it reaches through the same IDataStore calls. Fetches read through to
// the parent or store and merge the rows in (rows changed locally are kept), then evaluate the
// qualifier over the local rows, so unsaved local objects are found and deleted ones are not;
// unchanged rows that the parent or store no longer gives for the fetch are not found.
// SaveChanges sends the added, modified and deleted rows to the parent (where they stay pending
// until the parent saves) or to the store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Neo.Core
{
    /// <summary>
    /// A unit of work over entity objects backed by a DataSet.
    /// </summary>
    public class ObjectContext : IDataStore, IDisposable, IObjectContextAsync
    {
        private readonly IDataStore source;
        private readonly DataSet data = new DataSet("ObjectContext");
        private readonly Dictionary<Tuple<DataRow, Type>, EntityObject> entities = new Dictionary<Tuple<DataRow, Type>, EntityObject>();
        private readonly HashSet<string> unloadedTables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Hashtable extendedProperties = new Hashtable();

        /// <summary>
        /// A root context on <paramref name="dataStore"/>; null gives a context that only holds
        /// what is created in it.
        /// </summary>
        public ObjectContext(IDataStore dataStore)
        {
            source = dataStore;
        }

        /// <summary>
        /// A child context of <paramref name="parent"/>: it reads through the parent and saves
        /// into it.
        /// </summary>
        public ObjectContext(ObjectContext parent)
        {
            source = parent;
        }

        /// <summary>
        /// Which copy GetObjectFromTable may use (combinable; also cast from int).
        /// </summary>
        [Flags]
        public enum LoadRules
        {
            /// <summary>Read the row from the parent or data store.</summary>
            FromDB = 1,

            /// <summary>Use the row already in this context when there is one.</summary>
            UseCache = 2,

            /// <summary>Read from the parent or data store when the row is not in this context.</summary>
            ReadThrough = 4,

            /// <summary>Read the row again from the parent or data store.</summary>
            Refresh = 8,

            /// <summary>Only look in this context.</summary>
            CurrentCache = 16,

            /// <summary>Read the row's data from the parent or data store.</summary>
            Data = 32
        }

        /// <summary>
        /// The entity map factory.
        /// </summary>
        public static DefaultEntityMapFactory EntityMapFactory
        {
            get { return DefaultEntityMapFactory.SharedInstance; }
        }

        /// <summary>
        /// The rows this context holds, a table per entity table.
        /// </summary>
        public DataSet DataSet
        {
            get { return data; }
        }

        /// <summary>
        /// True once Dispose has run.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Free-form values callers attach to the context.
        /// </summary>
        public Hashtable ExtendedProperties
        {
            get { return extendedProperties; }
        }

        /// <summary>
        /// A new, empty context on the same parent or data store as this one.
        /// </summary>
        public ObjectContext CreateSiblingContext()
        {
            return new ObjectContext(source);
        }

        /// <summary>
        /// A new object of class <typeparamref name="T"/> with a new primary key; it is added to
        /// the parent or store on SaveChanges.
        /// </summary>
        public T CreateObject<T>() where T : EntityObject
        {
            return (T)CreateObject(typeof(T), Guid.NewGuid());
        }

        /// <summary>
        /// The object of class <typeparamref name="T"/> with primary key <paramref name="uid"/>,
        /// from this context or else read through; null when there is none.
        /// </summary>
        public T GetObjectFromTable<T>(Guid uid) where T : EntityObject
        {
            return GetObjectFromTable<T>(uid, LoadRules.UseCache | LoadRules.ReadThrough);
        }

        /// <summary>
        /// The object of class <typeparamref name="T"/> with primary key <paramref name="uid"/>,
        /// following <paramref name="rules"/>; null when there is none.
        /// </summary>
        public T GetObjectFromTable<T>(Guid uid, LoadRules rules) where T : EntityObject
        {
            EntityMap map = EntityMap.For(typeof(T));
            DataRow row = LoadRow(map.TableName, uid, rules);
            return row == null ? null : (T)GetEntity(row, typeof(T));
        }

        /// <summary>
        /// The object of table <paramref name="tableName"/> with primary key
        /// <paramref name="uid"/>, from this context or else read through; null when there is none.
        /// </summary>
        public EntityObject GetObjectFromTable(string tableName, Guid uid)
        {
            return GetObjectFromTable(tableName, uid, null, LoadRules.UseCache | LoadRules.ReadThrough);
        }

        /// <summary>
        /// The object of table <paramref name="tableName"/> with primary key
        /// <paramref name="uid"/>, following <paramref name="rules"/>; spans are not needed
        /// (relations load on use) and are ignored.
        /// </summary>
        public EntityObject GetObjectFromTable(string tableName, Guid uid, string[] spans, LoadRules rules)
        {
            DataRow row = LoadRow(tableName, uid, rules);
            return row == null ? null : GetEntity(row, null);
        }

        /// <summary>
        /// The object of class <typeparamref name="T"/> with the primary key value
        /// <paramref name="primaryKey"/>[0] if it is in this context; null otherwise.
        /// </summary>
        public T GetLocalObject<T>(object[] primaryKey) where T : EntityObject
        {
            EntityMap map = EntityMap.For(typeof(T));
            DataRow row = DataRows.Find(EnsureTable(map.TableName, null), primaryKey[0], false);
            return row == null ? null : (T)GetEntity(row, typeof(T));
        }

        /// <summary>
        /// Reads the object of table <paramref name="tableName"/> with primary key value
        /// <paramref name="primaryKey"/>[0] again from the parent or data store.
        /// </summary>
        public EntityObject ReloadObjectFromTable(string tableName, object[] primaryKey)
        {
            Guid uid = (Guid)QualifierExpression.Coerce(primaryKey[0], typeof(Guid));
            DataRow row = LoadRow(tableName, uid, LoadRules.FromDB);
            return row == null ? null : GetEntity(row, null);
        }

        /// <summary>
        /// The first object of class <typeparamref name="T"/> that the fetch specification
        /// selects (after its sort orderings), or null.
        /// </summary>
        public T GetObject<T>(FetchSpecification fetchSpecification) where T : EntityObject
        {
            IEntityObjectList<T> list = GetObjects<T>(fetchSpecification);
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// Runs the named fetch and returns the first object of class <typeparamref name="T"/>
        /// in its result, or null.
        /// </summary>
        public T GetObject<T>(string name, params object[] parameters) where T : EntityObject
        {
            return FetchObjectGraph<T>(name, parameters);
        }

        /// <summary>
        /// GetObject&lt;T&gt;(name, parameters) as a task; it runs on the calling thread.
        /// </summary>
        public Task<T> GetObjectAsync<T>(string name, params object[] parameters) where T : EntityObject
        {
            return Task.FromResult(GetObject<T>(name, parameters));
        }

        /// <summary>
        /// The objects of class <typeparamref name="T"/> that the fetch specification selects.
        /// </summary>
        public IEntityObjectList<T> GetObjects<T>(FetchSpecification fetchSpecification) where T : EntityObject
        {
            return (IEntityObjectList<T>)Select(EntityMap.For(typeof(T)), typeof(T), fetchSpecification, fetchSpecification.FetchLimit, false);
        }

        /// <summary>
        /// The objects the fetch specification selects, at most <paramref name="limit"/> of them
        /// (-1 or 0: all); the list is typed by the specification's entity class.
        /// </summary>
        public IEntityObjectList GetObjects(FetchSpecification fetchSpecification, bool refresh, GetObjectsRules rules, int limit)
        {
            IEntityMap map = fetchSpecification.EntityMap;
            return Select(map, map.ObjectType, fetchSpecification, limit > 0 ? limit : fetchSpecification.FetchLimit, false);
        }

        /// <summary>
        /// Runs the named fetch and returns the objects of its first result table.
        /// </summary>
        public IEntityObjectList GetObjects(string name, params object[] parameters)
        {
            return FetchEntityList(name, parameters);
        }

        /// <summary>
        /// The objects already in this context that the fetch specification selects; nothing is
        /// read from the parent or data store.
        /// </summary>
        public IEntityObjectList GetLocalObjects(FetchSpecification fetchSpecification)
        {
            IEntityMap map = fetchSpecification.EntityMap;
            return Select(map, map.ObjectType, fetchSpecification, fetchSpecification.FetchLimit, true);
        }

        /// <summary>
        /// Loads every table of <paramref name="dataSet"/> into this context (rows changed in this
        /// context are kept, the others take the new values) and returns the objects of the first
        /// table, typed by that table's entity class.
        /// </summary>
        public IEntityObjectList FetchEntityList(DataSet dataSet, bool overwrite, bool markLoaded)
        {
            List<KeyValuePair<string, List<DataRow>>> loaded = Load(dataSet);
            if (loaded.Count == 0)
            {
                return new EntityObjectList<EntityObject>();
            }
            return MakeList(loaded[0].Key, null, loaded[0].Value);
        }

        /// <summary>
        /// Runs the named fetch (stored procedure) <paramref name="name"/> through the parent or
        /// data store, loads its result and returns the objects of its first table.
        /// </summary>
        public IEntityObjectList FetchEntityList(string name, params object[] parameters)
        {
            return FetchEntityList(FetchNamedFromSource(name, parameters), true, true);
        }

        /// <summary>
        /// Runs the named fetch, loads its result and returns the first object of class
        /// <typeparamref name="T"/> in it, or null.
        /// </summary>
        public T FetchObjectGraph<T>(string name, params object[] parameters) where T : EntityObject
        {
            IEntityObjectList<T> list = FetchNamedList<T>(name, parameters);
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// Drops the rows of a table from this context (pending changes to them are lost).
        /// </summary>
        public void RemoveTable(string tableName, bool removeRelated)
        {
            DataTable table = data.Tables[tableName];
            if (table == null)
            {
                return;
            }
            foreach (Tuple<DataRow, Type> key in entities.Keys.Where(k => k.Item1.Table == table).ToList())
            {
                entities.Remove(key);
            }
            data.Tables.Remove(table);
        }

        /// <summary>
        /// Marks the table of <paramref name="entityType"/> as not loaded: from now on a cached row
        /// of it is read again from the parent or data store before it is used.
        /// </summary>
        public void UnMarkAsLoaded(Type entityType)
        {
            unloadedTables.Add(EntityMap.For(entityType).TableName);
        }

        /// <summary>
        /// Sends the added, modified and deleted rows to the parent context or the data store and
        /// accepts them here.
        /// </summary>
        public void SaveChanges()
        {
            DataSet changes = data.GetChanges();
            if (changes != null && source != null)
            {
                source.Save(changes);
            }
            data.AcceptChanges();
        }

        /// <summary>
        /// SaveChanges(); the flag is accepted for the callers' signature and changes nothing.
        /// </summary>
        public void SaveChanges(bool flag)
        {
            SaveChanges();
        }

        /// <summary>
        /// Undoes every change not yet saved.
        /// </summary>
        public void RejectChanges()
        {
            data.RejectChanges();
        }

        /// <summary>
        /// Marks the context disposed.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
        }

        DataTable IDataStore.Fetch(string tableName, string qualifier, object[] parameters)
        {
            DataTable table = EnsureTable(tableName, null);
            return DataRows.CopyRows(table, SelectRows(tableName, qualifier, parameters, false));
        }

        DataSet IDataStore.FetchNamed(string name, object[] parameters)
        {
            DataSet result = new DataSet();
            foreach (KeyValuePair<string, List<DataRow>> table in Load(FetchNamedFromSource(name, parameters)))
            {
                result.Tables.Add(DataRows.CopyRows(data.Tables[table.Key], table.Value.Where(r => r.RowState != DataRowState.Deleted)));
            }
            return result;
        }

        void IDataStore.Save(DataSet changes)
        {
            DataRows.ApplyChanges(changes, EnsureTable);
        }

        /// <summary>
        /// Runs the named fetch and returns the objects of class <typeparamref name="T"/> in its
        /// result (used by the typed factories).
        /// </summary>
        internal IEntityObjectList<T> FetchNamedList<T>(string name, object[] parameters) where T : EntityObject
        {
            EntityMap map = EntityMap.For(typeof(T));
            foreach (KeyValuePair<string, List<DataRow>> table in Load(FetchNamedFromSource(name, parameters)))
            {
                if (string.Equals(table.Key, map.TableName, StringComparison.OrdinalIgnoreCase))
                {
                    return (IEntityObjectList<T>)MakeList(table.Key, typeof(T), table.Value);
                }
            }
            return new EntityObjectList<T>();
        }

        /// <summary>
        /// A new object of <paramref name="entityType"/> with primary key <paramref name="uid"/>.
        /// </summary>
        internal EntityObject CreateObject(Type entityType, Guid uid)
        {
            EntityMap map = EntityMap.For(entityType);
            DataTable table = EnsureTable(map.TableName, null);
            DataRow row = table.NewRow();
            row[map.PrimaryKey] = uid;
            table.Rows.Add(row);
            return GetEntity(row, entityType);
        }

        /// <summary>
        /// The objects of class <typeparamref name="T"/> that satisfy the qualifier, read through
        /// the parent or data store, sorted and limited (0: no limit).
        /// </summary>
        internal IEntityObjectList<T> Find<T>(Qualifier qualifier, PropertyComparer[] sortOrderings, int limit) where T : EntityObject
        {
            FetchSpecification specification = new FetchSpecification(typeof(T));
            specification.Qualifier = qualifier;
            specification.SortOrderings = sortOrderings;
            return (IEntityObjectList<T>)Select(EntityMap.For(typeof(T)), typeof(T), specification, limit, false);
        }

        /// <summary>
        /// Parameters and relation lookup for evaluating a qualifier against this context's rows.
        /// </summary>
        internal QualifierScope CreateScope(object[] parameters, bool readThrough)
        {
            return new QualifierScope(parameters, (segment, key) =>
            {
                string tableName = EntityMap.RelatedTableName(segment, name => data.Tables.Contains(name) || EntityMap.ForTable(name) != null);
                return readThrough ? LoadRow(tableName, key, LoadRules.UseCache | LoadRules.ReadThrough)
                                   : DataRows.Find(EnsureTable(tableName, null), key, false);
            });
        }

        private IEntityObjectList Select(IEntityMap map, Type entityType, FetchSpecification specification, int limit, bool localOnly)
        {
            Qualifier qualifier = specification.Qualifier;
            List<DataRow> rows = SelectRows(map.TableName, qualifier == null ? null : qualifier.Text, qualifier == null ? null : qualifier.Parameters, localOnly);
            IEntityObjectList list = MakeList(map.TableName, entityType, rows);
            if (specification.SortOrderings != null && specification.SortOrderings.Length > 0)
            {
                list.Sort(new DataRows.CompositeComparer(specification.SortOrderings));
            }
            if (limit > 0 && list.Count > limit)
            {
                list = MakeList(map.TableName, entityType, list.Cast<EntityObject>().Take(limit).Select(e => e.Row));
            }
            return list;
        }

        private List<DataRow> SelectRows(string tableName, string qualifier, object[] parameters, bool localOnly)
        {
            DataTable table = EnsureTable(tableName, null);
            HashSet<DataRow> fetched = null;
            if (!localOnly && source != null)
            {
                DataTable incoming = source.Fetch(tableName, qualifier, ForStore(parameters));
                List<DataRow> merged = Merge(incoming, tableName);
                // Where the store holds the table (its answer has columns), rows this context has not
                // changed answer as the store does: those it no longer gives are left out. Rows of a
                // table only named fetches give stay.
                if (incoming != null && incoming.Columns.Count > 0)
                {
                    fetched = new HashSet<DataRow>(merged);
                }
            }
            List<DataRow> rows = DataRows.Live(table).Where(row => fetched == null || row.RowState != DataRowState.Unchanged || fetched.Contains(row)).ToList();
            if (qualifier == null)
            {
                return rows;
            }
            QualifierExpression expression = QualifierExpression.Parse(qualifier);
            QualifierScope scope = CreateScope(parameters, !localOnly);
            return rows.Where(row => expression.Matches(row, scope)).ToList();
        }

        private DataRow LoadRow(string tableName, object key, LoadRules rules)
        {
            DataTable table = EnsureTable(tableName, null);
            DataRow row = DataRows.Find(table, key, true);
            bool onlyLocal = (rules & LoadRules.CurrentCache) != 0
                && (rules & (LoadRules.FromDB | LoadRules.ReadThrough | LoadRules.Refresh | LoadRules.Data)) == 0;
            bool reload = ((rules & (LoadRules.FromDB | LoadRules.Refresh | LoadRules.Data)) != 0 && (rules & LoadRules.UseCache) == 0)
                || unloadedTables.Contains(tableName);
            if (onlyLocal || source == null || (row != null && !reload))
            {
                return row == null || row.RowState == DataRowState.Deleted ? null : row;
            }
            Merge(source.Fetch(tableName, EntityMap.KeyColumnOf(table) + " = {0}", new object[] { key }), tableName);
            return DataRows.Find(table, key, false);
        }

        private DataSet FetchNamedFromSource(string name, object[] parameters)
        {
            if (source == null)
            {
                throw new NeoException("Named fetch '" + name + "': the context has no data store.");
            }
            return source.FetchNamed(name, ForStore(parameters ?? new object[0])) ?? new DataSet();
        }

        /// <summary>
        /// Parameters as the data store gets them: enum values become numbers, so a store in
        /// another process needs no business object assembly to read them.
        /// </summary>
        private static object[] ForStore(object[] parameters)
        {
            if (parameters == null)
            {
                return null;
            }
            return parameters.Select(p => p is Enum ? (object)Convert.ToInt64(p) : p).ToArray();
        }

        private List<KeyValuePair<string, List<DataRow>>> Load(DataSet dataSet)
        {
            List<KeyValuePair<string, List<DataRow>>> loaded = new List<KeyValuePair<string, List<DataRow>>>();
            foreach (DataTable table in dataSet.Tables)
            {
                loaded.Add(new KeyValuePair<string, List<DataRow>>(table.TableName, Merge(table, table.TableName)));
            }
            return loaded;
        }

        /// <summary>
        /// Merges incoming rows into the local table: new keys are added unchanged, unchanged
        /// local rows take the incoming values, locally changed rows are kept. Returns the local
        /// rows that correspond to the incoming ones, in their order.
        /// </summary>
        private List<DataRow> Merge(DataTable incoming, string tableName)
        {
            List<DataRow> result = new List<DataRow>();
            if (incoming == null)
            {
                return result;
            }
            DataTable table = EnsureTable(tableName, incoming);
            string keyColumn = EntityMap.KeyColumnOf(table);
            bool hasKey = incoming.Columns.Contains(keyColumn);
            Dictionary<object, DataRow> byKey = new Dictionary<object, DataRow>();
            foreach (DataRow row in table.Rows)
            {
                object key = row.RowState == DataRowState.Deleted ? row[keyColumn, DataRowVersion.Original] : row.RowState == DataRowState.Detached ? null : row[keyColumn];
                if (key != null && key != DBNull.Value && (!byKey.ContainsKey(key) || byKey[key].RowState == DataRowState.Deleted))
                {
                    byKey[key] = row;
                }
            }
            foreach (DataRow row in incoming.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                object key = hasKey ? QualifierExpression.Coerce(row[keyColumn], table.Columns[keyColumn].DataType) : null;
                DataRow local;
                if (key == null || !byKey.TryGetValue(key, out local))
                {
                    local = table.NewRow();
                    DataRows.CopyValues(row, DataRowVersion.Current, local);
                    table.Rows.Add(local);
                    local.AcceptChanges();
                    if (key != null)
                    {
                        byKey[key] = local;
                    }
                }
                else if (local.RowState == DataRowState.Unchanged)
                {
                    DataRows.CopyValues(row, DataRowVersion.Current, local);
                    local.AcceptChanges();
                }
                result.Add(local);
            }
            return result;
        }

        /// <summary>
        /// The local table of that name, created from its entity class (or from the incoming
        /// schema when no class maps to it), with any columns of <paramref name="incoming"/> it
        /// lacks added.
        /// </summary>
        private DataTable EnsureTable(string tableName, DataTable incoming)
        {
            DataTable table = data.Tables[tableName];
            EntityMap map = EntityMap.ForTable(tableName);
            if (table == null)
            {
                table = map != null ? map.CreateTable() : new DataTable(tableName);
                data.Tables.Add(table);
            }
            else if (map != null)
            {
                map.AddMissingColumns(table);
            }
            if (incoming != null)
            {
                DataRows.AddMissingColumns(table, incoming);
            }
            string keyColumn = EntityMap.KeyColumnOf(table);
            if (!table.Columns.Contains(keyColumn))
            {
                table.Columns.Add(keyColumn, typeof(Guid));
            }
            return table;
        }

        private IEntityObjectList MakeList(string tableName, Type entityType, IEnumerable<DataRow> rows)
        {
            if (entityType == null)
            {
                EntityMap map = EntityMap.ForTable(tableName);
                entityType = map != null ? map.ObjectType : typeof(EntityObject);
            }
            IEntityObjectList list = (IEntityObjectList)Activator.CreateInstance(typeof(EntityObjectList<>).MakeGenericType(entityType));
            IUntypedList untyped = (IUntypedList)list;
            foreach (DataRow row in rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    untyped.AddUntyped(GetEntity(row, entityType));
                }
            }
            return list;
        }

        /// <summary>
        /// The one object of <paramref name="entityType"/> (null: the table's entity class) over
        /// <paramref name="row"/>.
        /// </summary>
        private EntityObject GetEntity(DataRow row, Type entityType)
        {
            if (entityType == null)
            {
                EntityMap map = EntityMap.ForTable(row.Table.TableName);
                entityType = map != null ? map.ObjectType : typeof(EntityObject);
            }
            Tuple<DataRow, Type> key = Tuple.Create(row, entityType);
            EntityObject entity;
            if (!entities.TryGetValue(key, out entity))
            {
                entity = (EntityObject)Activator.CreateInstance(entityType);
                entity.Attach(row, this);
                entities[key] = entity;
            }
            return entity;
        }

        /// <summary>
        /// The context a child context reads through and saves into; null for a root context.
        /// </summary>
        public ObjectContext Parent
        {
            get { return source as ObjectContext; }
        }
    }
}
