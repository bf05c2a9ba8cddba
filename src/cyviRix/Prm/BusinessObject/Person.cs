using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person: a patient, a contact, a provider or a user.
    /// </summary>
    public class Person : EntityObject
    {
        /// <summary>
        /// The person's uid.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The first name.
        /// </summary>
        public string FirstName
        {
            get { return GetColumnValue<string>("FirstName"); }
            set { SetColumnValue("FirstName", value); }
        }

        /// <summary>
        /// The last name.
        /// </summary>
        public string LastName
        {
            get { return GetColumnValue<string>("LastName"); }
            set { SetColumnValue("LastName", value); }
        }

        /// <summary>
        /// The name as shown.
        /// </summary>
        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
            set { SetColumnValue("FullName", value); }
        }

        /// <summary>
        /// The date of birth, when known.
        /// </summary>
        public DateTime? Birthdate
        {
            get { return GetColumnValue<DateTime?>("Birthdate"); }
            set { SetColumnValue("Birthdate", value); }
        }

        /// <summary>
        /// The main address.
        /// </summary>
        public Guid Address1Uid
        {
            get { return GetColumnValue<Guid>("Address1Uid"); }
            set { SetColumnValue("Address1Uid", value); }
        }

        /// <summary>
        /// The main address.
        /// </summary>
        public Address Address1
        {
            get { return GetRelatedObject<Address>("Address1Uid"); }
        }

        /// <summary>
        /// The first phone.
        /// </summary>
        public Guid Phone1Uid
        {
            get { return GetColumnValue<Guid>("Phone1Uid"); }
            set { SetColumnValue("Phone1Uid", value); }
        }

        /// <summary>
        /// The second phone.
        /// </summary>
        public Guid Phone2Uid
        {
            get { return GetColumnValue<Guid>("Phone2Uid"); }
            set { SetColumnValue("Phone2Uid", value); }
        }

        /// <summary>
        /// The third phone.
        /// </summary>
        public Guid Phone3Uid
        {
            get { return GetColumnValue<Guid>("Phone3Uid"); }
            set { SetColumnValue("Phone3Uid", value); }
        }

        /// <summary>
        /// The fourth phone.
        /// </summary>
        public Guid Phone4Uid
        {
            get { return GetColumnValue<Guid>("Phone4Uid"); }
            set { SetColumnValue("Phone4Uid", value); }
        }

        /// <summary>
        /// The first phone.
        /// </summary>
        public Phone Phone1
        {
            get { return GetRelatedObject<Phone>("Phone1Uid"); }
        }

        /// <summary>
        /// The second phone.
        /// </summary>
        public Phone Phone2
        {
            get { return GetRelatedObject<Phone>("Phone2Uid"); }
        }

        /// <summary>
        /// The third phone.
        /// </summary>
        public Phone Phone3
        {
            get { return GetRelatedObject<Phone>("Phone3Uid"); }
        }

        /// <summary>
        /// The fourth phone.
        /// </summary>
        public Phone Phone4
        {
            get { return GetRelatedObject<Phone>("Phone4Uid"); }
        }

        /// <summary>
        /// The e-mail address.
        /// </summary>
        public string Email1
        {
            get { return GetColumnValue<string>("Email1"); }
            set { SetColumnValue("Email1", value); }
        }

        /// <summary>
        /// True when the person has no account; with <paramref name="fix"/> an account is made for
        /// the person and saved.
        /// </summary>
        public static bool IsPersonAccountMissing(ObjectContext context, Guid personUid, bool fix)
        {
            bool missing = new AccountFactory(context).FindFirst("PersonUid = {0}", personUid) == null;
            if (missing && fix)
            {
                Account.NewPersonAccount(personUid, context);
                context.SaveChanges(true);
            }
            return missing;
        }
    }
}
