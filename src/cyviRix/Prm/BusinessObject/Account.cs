using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient account.
    /// </summary>
    public class Account : EntityObject
    {
        /// <summary>
        /// The account's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The patient the account belongs to.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The person named by <see cref="PersonUid"/>.
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PersonUid"); }
        }

        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
        }

        /// <summary>
        /// What is owed on the account, all periods.
        /// </summary>
        public decimal AccountBalanceAll
        {
            get { return GetColumnValue<decimal>("AccountBalanceAll"); }
        }

        /// <summary>
        /// What the person owes over all the person's accounts.
        /// </summary>
        public decimal PersonBalanceAll
        {
            get { return GetColumnValue<decimal>("PersonBalanceAll"); }
        }

        public AccountResponsibleParty AccountResponsibleParty
        {
            get { return GetRelatedObject<AccountResponsibleParty>("AccountResponsiblePartyUid"); }
        }

        public Guid AccountResponsiblePartyUid
        {
            get { return GetColumnValue<Guid>("AccountResponsiblePartyUid"); }
        }
    }
}
