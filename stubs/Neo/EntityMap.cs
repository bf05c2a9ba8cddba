// Stand-in for the Neo ORM (third-party, not served by any registry): builds the mapping of an
// entity class to a table from the class itself: table and key by convention ("<Class>Uid",
// lookup lists "List<X>" keyed by "<X>Uid") or EntityTable attribute, columns from the public
// properties of column types (Guid, string, bool, numbers, DateTime, NeoDate, byte[], enums stored
// as int, and their nullable forms). Also finds the entity class of a table name among the loaded
// assemblies.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Neo.Core
{
    /// <summary>
    /// Mapping of one entity class to its table, with the table's schema.
    /// </summary>
    public class EntityMap : IEntityMap
    {
        /// <summary>
        /// Extended property of a DataTable that names its primary key column.
        /// </summary>
        internal const string PrimaryKeyProperty = "PrimaryKey";

        private static readonly object SyncRoot = new object();
        private static readonly Dictionary<Type, EntityMap> MapsByType = new Dictionary<Type, EntityMap>();
        private static readonly Dictionary<string, EntityMap> MapsByTable = new Dictionary<string, EntityMap>(StringComparer.OrdinalIgnoreCase);
        private static int scannedAssemblyCount;

        private readonly List<KeyValuePair<string, Type>> columns = new List<KeyValuePair<string, Type>>();

        private EntityMap(Type objectType)
        {
            ObjectType = objectType;
            EntityTableAttribute attribute = (EntityTableAttribute)Attribute.GetCustomAttribute(objectType, typeof(EntityTableAttribute), false);
            TableName = attribute != null && !string.IsNullOrEmpty(attribute.TableName) ? attribute.TableName : objectType.Name;
            PrimaryKey = attribute != null && !string.IsNullOrEmpty(attribute.PrimaryKey) ? attribute.PrimaryKey : DefaultKeyColumn(TableName);

            columns.Add(new KeyValuePair<string, Type>(PrimaryKey, typeof(Guid)));
            foreach (PropertyInfo property in objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.DeclaringType == typeof(EntityObject) || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                Type columnType = ColumnType(property.PropertyType);
                if (columnType != null && !columns.Any(c => string.Equals(c.Key, property.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    columns.Add(new KeyValuePair<string, Type>(property.Name, columnType));
                }
            }
        }

        /// <summary>
        /// The entity class.
        /// </summary>
        public Type ObjectType { get; private set; }

        /// <summary>
        /// The table the class maps to.
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// The primary key column.
        /// </summary>
        public string PrimaryKey { get; private set; }

        /// <summary>
        /// Column sizes are not modelled: always -1 (not limited).
        /// </summary>
        public int GetPropertyMaxSize(string propertyName)
        {
            return -1;
        }

        /// <summary>
        /// Creates an empty table with the class's columns; bool columns default to false.
        /// </summary>
        public DataTable CreateTable()
        {
            DataTable table = new DataTable(TableName);
            AddMissingColumns(table);
            return table;
        }

        /// <summary>
        /// Adds the class's columns that <paramref name="table"/> lacks, and names its key.
        /// </summary>
        internal void AddMissingColumns(DataTable table)
        {
            foreach (KeyValuePair<string, Type> column in columns)
            {
                if (!table.Columns.Contains(column.Key))
                {
                    DataColumn added = table.Columns.Add(column.Key, column.Value);
                    if (column.Value == typeof(bool) && column.Key != PrimaryKey)
                    {
                        added.DefaultValue = false;
                    }
                }
            }
            table.ExtendedProperties[PrimaryKeyProperty] = PrimaryKey;
        }

        /// <summary>
        /// The map of an entity class.
        /// </summary>
        internal static EntityMap For(Type objectType)
        {
            lock (SyncRoot)
            {
                EntityMap map;
                if (!MapsByType.TryGetValue(objectType, out map))
                {
                    map = new EntityMap(objectType);
                    MapsByType[objectType] = map;
                    if (!MapsByTable.ContainsKey(map.TableName))
                    {
                        MapsByTable[map.TableName] = map;
                    }
                }
                return map;
            }
        }

        /// <summary>
        /// The map of the entity class for a table, searching the loaded assemblies; null when no
        /// class maps to the table.
        /// </summary>
        internal static EntityMap ForTable(string tableName)
        {
            lock (SyncRoot)
            {
                EntityMap map;
                if (MapsByTable.TryGetValue(tableName, out map))
                {
                    return map;
                }
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (assemblies.Length == scannedAssemblyCount)
                {
                    return null;
                }
                scannedAssemblyCount = assemblies.Length;
                foreach (Assembly assembly in assemblies)
                {
                    foreach (Type type in LoadableTypes(assembly))
                    {
                        if (type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition
                            && type != typeof(EntityObject) && typeof(EntityObject).IsAssignableFrom(type))
                        {
                            For(type);
                        }
                    }
                }
                MapsByTable.TryGetValue(tableName, out map);
                return map;
            }
        }

        /// <summary>
        /// Primary key column of a table: the name stored with the table, else the one of its
        /// entity class, else the conventional one.
        /// </summary>
        internal static string KeyColumnOf(DataTable table)
        {
            string key = table.ExtendedProperties[PrimaryKeyProperty] as string;
            if (!string.IsNullOrEmpty(key))
            {
                return key;
            }
            EntityMap map = ForTable(table.TableName);
            return map != null ? map.PrimaryKey : DefaultKeyColumn(table.TableName);
        }

        /// <summary>
        /// The conventional key column: "&lt;Table&gt;Uid", where lookup-list tables drop their
        /// "List" prefix (ListCalendar is keyed by CalendarUid, ListAppointmentStatus by
        /// AppointmentStatusUid).
        /// </summary>
        internal static string DefaultKeyColumn(string tableName)
        {
            return (IsListTable(tableName) ? tableName.Substring(4) : tableName) + "Uid";
        }

        /// <summary>
        /// The table a relation path segment names: the table of that name, else the lookup list
        /// "List&lt;segment&gt;" (AppointmentStatus.Name reaches ListAppointmentStatus) when only
        /// that one is known to <paramref name="exists"/>.
        /// </summary>
        internal static string RelatedTableName(string segment, Func<string, bool> exists)
        {
            if (!exists(segment) && exists("List" + segment))
            {
                return "List" + segment;
            }
            return segment;
        }

        private static bool IsListTable(string tableName)
        {
            return tableName.Length > 4 && tableName.StartsWith("List", StringComparison.Ordinal) && char.IsUpper(tableName[4]);
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            if (assembly.IsDynamic)
            {
                return new Type[0];
            }
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
            catch (Exception)
            {
                return new Type[0];
            }
        }

        private static Type ColumnType(Type propertyType)
        {
            Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (type.IsEnum)
            {
                return Enum.GetUnderlyingType(type);
            }
            if (type == typeof(NeoDate))
            {
                return typeof(DateTime);
            }
            if (type == typeof(Guid) || type == typeof(string) || type == typeof(bool) || type == typeof(DateTime)
                || type == typeof(byte[]) || type == typeof(int) || type == typeof(short) || type == typeof(long)
                || type == typeof(byte) || type == typeof(decimal) || type == typeof(double) || type == typeof(float))
            {
                return type;
            }
            return null;
        }
    }
}
