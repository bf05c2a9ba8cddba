using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="PersonWeb"/> objects.
    /// </summary>
    public class PersonWebFactory : ObjectFactory<PersonWeb>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public PersonWebFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
