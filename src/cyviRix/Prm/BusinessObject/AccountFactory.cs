using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="Account"/> objects.
    /// </summary>
    public class AccountFactory : ObjectFactory<Account>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public AccountFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
