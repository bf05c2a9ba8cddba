using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Employer"/> objects.
    /// </summary>
    public class EmployerFactory : ObjectFactory<Employer>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public EmployerFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
