// Stand-in for the Neo ORM (third-party, not served by any registry): a typed list of entity
// objects, as fetches, factories and relations return it (also a non-generic IList).
using System;
using System.Collections.Generic;

namespace Neo.Core
{
    /// <summary>
    /// A list of entity objects of one class.
    /// </summary>
    public interface IEntityObjectList<T> : IEntityObjectList, IEnumerable<T>
    {
        /// <summary>
        /// The object at <paramref name="index"/>.
        /// </summary>
        new T this[int index] { get; }

        /// <summary>
        /// Appends an object.
        /// </summary>
        void Add(T item);

        /// <summary>
        /// The objects of this list that satisfy the qualifier text with its parameters.
        /// </summary>
        IEntityObjectList<T> Find(string qualifier, params object[] parameters);

        /// <summary>The first item that satisfies the qualifier, or null when none does.</summary>
        T FindFirst(string qualifier, params object[] parameters);

        /// <summary>
        /// The object of this list with primary key <paramref name="uid"/>, or null.
        /// </summary>
        T FindObject(Guid uid);

        /// <summary>
        /// Sorts the list in place by a property, ascending.
        /// </summary>
        void Sort(string propertyName);

        /// <summary>
        /// Sorts the list in place by a property.
        /// </summary>
        void Sort(string propertyName, SortDirection direction);

        /// <summary>
        /// A sorted copy of the list, ascending.
        /// </summary>
        IEntityObjectList<T> GetSortedList(string propertyName);

        /// <summary>
        /// A sorted copy of the list.
        /// </summary>
        IEntityObjectList<T> GetSortedList(string propertyName, SortDirection direction);

        /// <summary>
        /// The objects as an array (a copy, so the list may change while it is walked).
        /// </summary>
        T[] ToArray();

        /// <summary>
        /// The objects as a list that cannot be changed.
        /// </summary>
        IList<T> GetReadOnlyList();
    }
}
