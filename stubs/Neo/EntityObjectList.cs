// Stand-in for the Neo ORM (third-party, not served by any registry): the list class behind
// IEntityObjectList<T>, a List<T> with qualifier search, primary key lookup and stable sorting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Neo.Core
{
    /// <summary>
    /// A list of entity objects of one class.
    /// </summary>
    public class EntityObjectList<T> : IEntityObjectList<T>, IUntypedList
    {
        private readonly List<T> items;

        /// <summary>
        /// An empty list.
        /// </summary>
        public EntityObjectList()
        {
            items = new List<T>();
        }

        /// <summary>
        /// A list of <paramref name="items"/>.
        /// </summary>
        public EntityObjectList(IEnumerable<T> items)
        {
            this.items = new List<T>(items);
        }

        /// <summary>
        /// Number of objects.
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The object at <paramref name="index"/>.
        /// </summary>
        public T this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// Appends an object.
        /// </summary>
        public void Add(T item)
        {
            items.Add(item);
        }

        /// <summary>
        /// The first item that satisfies the qualifier, or null (default) when none does.
        /// </summary>
        public T FindFirst(string qualifier, params object[] parameters)
        {
            return Find(qualifier, parameters).FirstOrDefault();
        }

        /// <summary>
        /// The objects of this list that satisfy the qualifier text; dotted paths are followed
        /// through each object's context.
        /// </summary>
        public IEntityObjectList<T> Find(string qualifier, params object[] parameters)
        {
            QualifierExpression expression = QualifierExpression.Parse(qualifier);
            return new EntityObjectList<T>(items.Where(item =>
            {
                EntityObject entity = item as EntityObject;
                if (entity == null || entity.Row.RowState == DataRowState.Deleted || entity.Row.RowState == DataRowState.Detached)
                {
                    return false;
                }
                return expression.Matches(entity.Row, entity.Context.CreateScope(parameters, true));
            }));
        }

        /// <summary>
        /// The object of this list with primary key <paramref name="uid"/>, or null.
        /// </summary>
        public T FindObject(Guid uid)
        {
            foreach (T item in items)
            {
                EntityObject entity = item as EntityObject;
                if (entity != null && entity.Row.RowState != DataRowState.Detached)
                {
                    string key = EntityMap.KeyColumnOf(entity.Row.Table);
                    object value = entity.Row.RowState == DataRowState.Deleted ? entity.Row[key, DataRowVersion.Original] : entity.Row[key];
                    if (value is Guid && (Guid)value == uid)
                    {
                        return item;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Sorts the list in place (stable).
        /// </summary>
        public void Sort(IComparer comparer)
        {
            List<KeyValuePair<int, T>> sorted = items.Select((item, index) => new KeyValuePair<int, T>(index, item)).ToList();
            sorted.Sort((a, b) =>
            {
                int result = comparer.Compare(a.Value, b.Value);
                return result != 0 ? result : a.Key.CompareTo(b.Key);
            });
            items.Clear();
            items.AddRange(sorted.Select(pair => pair.Value));
        }

        /// <summary>
        /// Sorts the list in place by a property, ascending.
        /// </summary>
        public void Sort(string propertyName)
        {
            Sort(new PropertyComparer(propertyName, SortDirection.Ascending));
        }

        /// <summary>
        /// Sorts the list in place by a property.
        /// </summary>
        public void Sort(string propertyName, SortDirection direction)
        {
            Sort(new PropertyComparer(propertyName, direction));
        }

        /// <summary>
        /// A sorted copy of the list, ascending.
        /// </summary>
        public IEntityObjectList<T> GetSortedList(string propertyName)
        {
            return GetSortedList(propertyName, SortDirection.Ascending);
        }

        /// <summary>
        /// A sorted copy of the list.
        /// </summary>
        public IEntityObjectList<T> GetSortedList(string propertyName, SortDirection direction)
        {
            EntityObjectList<T> copy = new EntityObjectList<T>(items);
            copy.Sort(propertyName, direction);
            return copy;
        }

        /// <summary>
        /// The objects as an array.
        /// </summary>
        public T[] ToArray()
        {
            return items.ToArray();
        }

        /// <summary>
        /// Walks the objects.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        void IUntypedList.AddUntyped(object item)
        {
            items.Add((T)item);
        }

        /// <summary>
        /// The objects as a list that cannot be changed.
        /// </summary>
        public IList<T> GetReadOnlyList()
        {
            return items.AsReadOnly();
        }

        object IList.this[int index]
        {
            get { return items[index]; }
            set { items[index] = (T)value; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }

        int IList.Add(object value)
        {
            items.Add((T)value);
            return items.Count - 1;
        }

        void IList.Clear()
        {
            items.Clear();
        }

        bool IList.Contains(object value)
        {
            return ((IList)items).Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return ((IList)items).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            items.Insert(index, (T)value);
        }

        void IList.Remove(object value)
        {
            items.Remove((T)value);
        }

        void IList.RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }
    }

    /// <summary>
    /// Lets the context fill a list whose element type it only knows at run time.
    /// </summary>
    internal interface IUntypedList
    {
        void AddUntyped(object item);
    }
}
