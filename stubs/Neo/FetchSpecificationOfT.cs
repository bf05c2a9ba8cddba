// Stand-in for the Neo ORM (third-party, not served by any registry): a fetch specification for
// the class T, optionally bound to a context so it can run itself.
namespace Neo.Core
{
    /// <summary>
    /// A fetch of objects of class <typeparamref name="T"/>.
    /// </summary>
    public class FetchSpecification<T> : FetchSpecification where T : EntityObject
    {
        private readonly ObjectContext context;

        /// <summary>
        /// A specification to hand to ObjectContext.GetObject/GetObjects.
        /// </summary>
        public FetchSpecification()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// A specification that runs on <paramref name="context"/>.
        /// </summary>
        public FetchSpecification(ObjectContext context)
            : base(typeof(T))
        {
            this.context = context;
        }

        /// <summary>
        /// Runs the fetch on the bound context, reading through to its parent or data store; the
        /// flag is accepted for the callers' signature and changes nothing.
        /// </summary>
        public IEntityObjectList<T> GetObjects(bool refresh)
        {
            return BoundContext().GetObjects<T>(this);
        }

        /// <summary>
        /// Runs the fetch over the objects already in the bound context only.
        /// </summary>
        public IEntityObjectList<T> GetLocalObjects()
        {
            return (IEntityObjectList<T>)BoundContext().GetLocalObjects(this);
        }

        private ObjectContext BoundContext()
        {
            if (context == null)
            {
                throw new NeoException("This FetchSpecification<" + typeof(T).Name + "> was made without an ObjectContext.");
            }
            return context;
        }
    }
}
