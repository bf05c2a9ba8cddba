using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Person"/> objects.
    /// </summary>
    public class PersonFactory : ObjectFactory<Person>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PersonFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
