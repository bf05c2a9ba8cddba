using System.Linq;
using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A billing account of a person.
    /// </summary>
    public class Account : EntityObject
    {
        /// <summary>
        /// The account's uid.
        /// </summary>
        public Guid AccountUid
        {
            get { return GetColumnValue<Guid>("AccountUid"); }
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
        /// The account's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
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

        /// <summary>
        /// The party responsible for the balance.
        /// </summary>
        public Guid AccountResponsiblePartyUid
        {
            get { return GetColumnValue<Guid>("AccountResponsiblePartyUid"); }
            set { SetColumnValue("AccountResponsiblePartyUid", value); }
        }

        /// <summary>
        /// The party responsible for the balance.
        /// </summary>
        public AccountResponsibleParty AccountResponsibleParty
        {
            get { return GetRelatedObject<AccountResponsibleParty>("AccountResponsiblePartyUid"); }
        }
    }
}
