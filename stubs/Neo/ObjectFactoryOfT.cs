// Stand-in for the Neo ORM (third-party, not served by any registry): base class of the typed
// factories (UserSessionFactory : ObjectFactory<UserSession>, ...): find, create and fetch
// objects of class T in a context. Finds read through to the parent context or data store and
// then evaluate the qualifier over the context's rows, so unsaved objects are included.
using System;

namespace Neo.Core
{
    /// <summary>
    /// Finds and creates objects of class <typeparamref name="T"/> in a context.
    /// </summary>
    public class ObjectFactory<T> : ObjectFactory where T : EntityObject
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public ObjectFactory(ObjectContext context)
            : base(context, typeof(T))
        {
        }

        /// <summary>
        /// The objects that satisfy the qualifier text with its {n} parameters.
        /// </summary>
        public IEntityObjectList<T> Find(string qualifier, params object[] parameters)
        {
            return Context.Find<T>(Qualifier.Format(qualifier, parameters), null, 0);
        }

        /// <summary>
        /// The objects the fetch specification selects (qualifier, sort orderings, limit).
        /// </summary>
        public IEntityObjectList<T> Find(FetchSpecification fetchSpecification)
        {
            return Context.GetObjects<T>(fetchSpecification);
        }

        /// <summary>
        /// The first object that satisfies the qualifier, or null.
        /// </summary>
        public new T FindFirst(string qualifier, params object[] parameters)
        {
            IEntityObjectList<T> list = Find(qualifier, parameters);
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// The object with primary key <paramref name="uid"/>, from the context or else read
        /// through; null when there is none.
        /// </summary>
        public T FindObject(Guid uid)
        {
            return Context.GetObjectFromTable<T>(uid);
        }

        /// <summary>
        /// Every object of the class.
        /// </summary>
        public IEntityObjectList<T> FindAllObjects()
        {
            return Context.Find<T>(null, null, 0);
        }

        /// <summary>
        /// A new object with a new primary key.
        /// </summary>
        public T CreateObject()
        {
            return CreateObject(Guid.NewGuid());
        }

        /// <summary>
        /// A new object with primary key <paramref name="uid"/>.
        /// </summary>
        public T CreateObject(Guid uid)
        {
            return (T)Context.CreateObject(typeof(T), uid);
        }

        /// <summary>
        /// Runs the named fetch (stored procedure) and returns the objects of class
        /// <typeparamref name="T"/> in its result; its other tables are loaded too.
        /// </summary>
        public IEntityObjectList<T> FetchEntityList(string name, params object[] parameters)
        {
            return Context.FetchNamedList<T>(name, parameters);
        }
    }
}
