using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="PersonContact"/> objects.
    /// </summary>
    public class PersonContactFactory : ObjectFactory<PersonContact>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PersonContactFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
