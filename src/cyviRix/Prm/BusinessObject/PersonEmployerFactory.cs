using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="PersonEmployer"/> objects.
    /// </summary>
    public class PersonEmployerFactory : ObjectFactory<PersonEmployer>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PersonEmployerFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
