// Stand-in for the Neo ORM (third-party, not served by any registry): base class of the business
// objects. An entity object wraps one DataRow of an ObjectContext; its properties read and write
// the row's columns, and relations are found through uid columns via the context.
using System;
using System.Data;
using System.Reflection;

namespace Neo.Core
{
    /// <summary>
    /// An object over one row of an object context.
    /// </summary>
    public class EntityObject : IEntityObject
    {
        /// <summary>
        /// The row holding the object's values.
        /// </summary>
        public DataRow Row { get; private set; }

        /// <summary>
        /// The context the row belongs to.
        /// </summary>
        public ObjectContext Context { get; private set; }

        /// <summary>
        /// The row's state: Added, Modified, Unchanged, Deleted or Detached.
        /// </summary>
        public DataRowState RowState
        {
            get { return Row.RowState; }
        }

        /// <summary>
        /// True once the object was deleted (saved or not).
        /// </summary>
        public bool IsDeleted
        {
            get { return Row.RowState == DataRowState.Deleted || Row.RowState == DataRowState.Detached; }
        }

        /// <summary>
        /// True when the column holds DB null.
        /// </summary>
        public bool IsDBNullValue(string column)
        {
            return ReadColumn(column) == DBNull.Value;
        }

        /// <summary>
        /// The value of a public property by name, or of the column of that name when the class
        /// has no such property; DB null gives null.
        /// </summary>
        public object GetProperty(string propertyName)
        {
            PropertyInfo property = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                return property.GetValue(this, null);
            }
            if (!Row.Table.Columns.Contains(propertyName))
            {
                throw new NeoException("'" + GetType().Name + "' has no property or column '" + propertyName + "'.");
            }
            object value = ReadColumn(propertyName);
            return value == DBNull.Value ? null : value;
        }

        /// <summary>
        /// Marks the row deleted; the deletion reaches the parent or data store on SaveChanges.
        /// Deleting an object already deleted does nothing.
        /// </summary>
        public void Delete()
        {
            if (!IsDeleted)
            {
                Row.Delete();
            }
        }

        /// <summary>
        /// A new object of the same class in the same context with the same values and a new
        /// primary key.
        /// </summary>
        public EntityObject Clone()
        {
            string key = EntityMap.KeyColumnOf(Row.Table);
            EntityObject copy = Context.CreateObject(GetType(), Guid.NewGuid());
            foreach (DataColumn column in Row.Table.Columns)
            {
                if (column.ColumnName != key)
                {
                    copy.Row[column.ColumnName] = Row[column];
                }
            }
            return copy;
        }

        /// <summary>
        /// Reads a column as <typeparamref name="T"/>: DB null gives default(T) (null, Guid.Empty,
        /// 0, false, DateTime.MinValue); enums and NeoDate are converted.
        /// </summary>
        protected T GetColumnValue<T>(string column)
        {
            object value = ReadColumn(column);
            Type type = typeof(T);
            if (value == DBNull.Value)
            {
                return default(T);
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
            {
                return (T)Enum.ToObject(target, value);
            }
            if (target == typeof(NeoDate))
            {
                return (T)(object)new NeoDate((DateTime)QualifierExpression.Coerce(value, typeof(DateTime)));
            }
            return (T)QualifierExpression.Coerce(value, target);
        }

        /// <summary>
        /// Writes a column; null writes DB null, enums are stored as numbers.
        /// </summary>
        protected void SetColumnValue(string column, object value)
        {
            if (value == null)
            {
                Row[column] = DBNull.Value;
                return;
            }
            Type columnType = Row.Table.Columns[column].DataType;
            Row[column] = QualifierExpression.Coerce(value, columnType);
        }

        /// <summary>
        /// The object of class <typeparamref name="T"/> whose primary key is held in
        /// <paramref name="uidColumn"/>, looked up through the context; null when the column is
        /// DB null or Guid.Empty or no such row exists.
        /// </summary>
        protected T GetRelatedObject<T>(string uidColumn) where T : EntityObject
        {
            Guid uid = GetColumnValue<Guid>(uidColumn);
            return uid == Guid.Empty ? null : Context.GetObjectFromTable<T>(uid);
        }

        /// <summary>
        /// The objects of class <typeparamref name="T"/> whose <paramref name="foreignKeyColumn"/>
        /// holds this object's primary key (a one-to-many relation).
        /// </summary>
        protected IEntityObjectList<T> GetRelatedObjects<T>(string foreignKeyColumn) where T : EntityObject
        {
            return Context.Find<T>(new Qualifier(foreignKeyColumn + " = {0}", new object[] { ReadColumn(EntityMap.KeyColumnOf(Row.Table)) }), null, 0);
        }

        /// <summary>
        /// Binds the object to its row and context (done by the context).
        /// </summary>
        internal void Attach(DataRow row, ObjectContext context)
        {
            Row = row;
            Context = context;
        }

        private object ReadColumn(string column)
        {
            if (!Row.Table.Columns.Contains(column))
            {
                throw new NeoException("Table '" + Row.Table.TableName + "' has no column '" + column + "'.");
            }
            return Row.RowState == DataRowState.Deleted ? Row[column, DataRowVersion.Original] : Row[column];
        }

        /// <summary>
        /// Reads the object's row again from the parent context or data store.
        /// </summary>
        public void Reload()
        {
            Context.ReloadObjectFromTable(Row.Table.TableName, new object[] { ReadColumn(EntityMap.KeyColumnOf(Row.Table)) });
        }
    }
}
