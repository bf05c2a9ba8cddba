using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Finds <see cref="AccountResponsibleParty"/> objects.
    /// </summary>
    public class AccountResponsiblePartyFactory : ObjectFactory<AccountResponsibleParty>
    {
        /// <summary>
        /// A factory working in <paramref name="context"/>.
        /// </summary>
        public AccountResponsiblePartyFactory(ObjectContext context)
            : base(context)
        {
        }
    }
}
