using System;
using System.Linq;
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
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The person the account bills.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
            set { SetColumnValue("PersonUid", value); }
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

        /// <summary>
        /// The party responsible for the balance.
        /// </summary>
        public Guid AccountResponsiblePartyUid
        {
            get { return GetColumnValue<Guid>("AccountResponsiblePartyUid"); }
            set { SetColumnValue("AccountResponsiblePartyUid", value); }
        }

        /// <summary>
        /// The account's periods.
        /// </summary>
        public IEntityObjectList<AccountPeriod> AccountPeriodAccount
        {
            get { return GetRelatedObjects<AccountPeriod>("AccountUid"); }
        }

        /// <summary>
        /// A new account of the person, named after the person, with a period open from today.
        /// </summary>
        public static Account NewPersonAccount(Guid personUid, ObjectContext context)
        {
            Account account = context.CreateObject<Account>();
            account.PersonUid = personUid;
            Person person = new PersonFactory(context).FindObject(personUid);
            account.Name = person == null ? null : person.FullName;
            AccountPeriod period = context.CreateObject<AccountPeriod>();
            period.AccountUid = account.AccountUid;
            period.StartDate = DateTime.Today;
            return account;
        }

        /// <summary>
        /// The period of the account that covers <paramref name="date"/>, or null.
        /// </summary>
        public AccountPeriod GetAccountPeriod(DateTime date)
        {
            return AccountPeriodAccount.FirstOrDefault(p => p.StartDate <= date && (p.EndDate == null || p.EndDate >= date));
        }
    }
}
