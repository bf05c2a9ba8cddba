using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person (patient, user, contact). The table is keyed by PersonUid.
    /// </summary>
    public class Person : EntityObject
    {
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
        /// The name as lists show it: last, first.
        /// </summary>
        public string Name
        {
            get { return LastName + ", " + FirstName; }
        }

        /// <summary>
        /// The name as shown: as stored, else the first and last names.
        /// </summary>
        public string FullName
        {
            get { return IsDBNullValue("FullName") ? (FirstName + " " + LastName).Trim() : GetColumnValue<string>("FullName"); }
            set { SetColumnValue("FullName", value); }
        }

        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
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
        /// The name as the practice's lists show it.
        /// </summary>
        public string InternalName
        {
            get { return GetColumnValue<string>("InternalName"); }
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
        /// The main address: street line.
        /// </summary>
        public string Address1Line1
        {
            get { return GetColumnValue<string>("Address1Line1"); }
            set { SetColumnValue("Address1Line1", value); }
        }

        /// <summary>
        /// The main address: second line.
        /// </summary>
        public string Address1Line2
        {
            get { return GetColumnValue<string>("Address1Line2"); }
            set { SetColumnValue("Address1Line2", value); }
        }

        /// <summary>
        /// The main address: city.
        /// </summary>
        public string Address1City
        {
            get { return GetColumnValue<string>("Address1City"); }
            set { SetColumnValue("Address1City", value); }
        }

        /// <summary>
        /// The main address: state.
        /// </summary>
        public string Address1State
        {
            get { return GetColumnValue<string>("Address1State"); }
            set { SetColumnValue("Address1State", value); }
        }

        /// <summary>
        /// The main address: ZIP code.
        /// </summary>
        public string Address1Zip
        {
            get { return GetColumnValue<string>("Address1Zip"); }
            set { SetColumnValue("Address1Zip", value); }
        }

        /// <summary>
        /// The first phone's number.
        /// </summary>
        public string Phone1Number
        {
            get { return GetColumnValue<string>("Phone1Number"); }
            set { SetColumnValue("Phone1Number", value); }
        }

        /// <summary>
        /// The first phone's kind.
        /// </summary>
        public string Phone1Type
        {
            get { return GetColumnValue<string>("Phone1Type"); }
            set { SetColumnValue("Phone1Type", value); }
        }

        /// <summary>
        /// True when the first phone takes text messages.
        /// </summary>
        public bool Phone1SmsEnabled
        {
            get { return GetColumnValue<bool>("Phone1SmsEnabled"); }
            set { SetColumnValue("Phone1SmsEnabled", value); }
        }

        /// <summary>
        /// The second phone's number.
        /// </summary>
        public string Phone2Number
        {
            get { return GetColumnValue<string>("Phone2Number"); }
            set { SetColumnValue("Phone2Number", value); }
        }

        /// <summary>
        /// The second phone's kind.
        /// </summary>
        public string Phone2Type
        {
            get { return GetColumnValue<string>("Phone2Type"); }
            set { SetColumnValue("Phone2Type", value); }
        }

        /// <summary>
        /// True when the second phone takes text messages.
        /// </summary>
        public bool Phone2SmsEnabled
        {
            get { return GetColumnValue<bool>("Phone2SmsEnabled"); }
            set { SetColumnValue("Phone2SmsEnabled", value); }
        }

        /// <summary>
        /// The third phone's number.
        /// </summary>
        public string Phone3Number
        {
            get { return GetColumnValue<string>("Phone3Number"); }
            set { SetColumnValue("Phone3Number", value); }
        }

        /// <summary>
        /// The third phone's kind.
        /// </summary>
        public string Phone3Type
        {
            get { return GetColumnValue<string>("Phone3Type"); }
            set { SetColumnValue("Phone3Type", value); }
        }

        /// <summary>
        /// True when the third phone takes text messages.
        /// </summary>
        public bool Phone3SmsEnabled
        {
            get { return GetColumnValue<bool>("Phone3SmsEnabled"); }
            set { SetColumnValue("Phone3SmsEnabled", value); }
        }

        /// <summary>
        /// The fourth phone's number.
        /// </summary>
        public string Phone4Number
        {
            get { return GetColumnValue<string>("Phone4Number"); }
            set { SetColumnValue("Phone4Number", value); }
        }

        /// <summary>
        /// The fourth phone's kind.
        /// </summary>
        public string Phone4Type
        {
            get { return GetColumnValue<string>("Phone4Type"); }
            set { SetColumnValue("Phone4Type", value); }
        }

        /// <summary>
        /// True when the fourth phone takes text messages.
        /// </summary>
        public bool Phone4SmsEnabled
        {
            get { return GetColumnValue<bool>("Phone4SmsEnabled"); }
            set { SetColumnValue("Phone4SmsEnabled", value); }
        }

        /// <summary>
        /// The main address.
        /// </summary>
        public Address Address1
        {
            get { return new Address(Address1Line1, Address1Line2, Address1City, Address1State, Address1Zip); }
        }

        /// <summary>
        /// The first phone.
        /// </summary>
        public Phone Phone1
        {
            get { return new Phone(Phone1Number, Phone1Type, Phone1SmsEnabled); }
        }

        /// <summary>
        /// The second phone.
        /// </summary>
        public Phone Phone2
        {
            get { return new Phone(Phone2Number, Phone2Type, Phone2SmsEnabled); }
        }

        /// <summary>
        /// The third phone.
        /// </summary>
        public Phone Phone3
        {
            get { return new Phone(Phone3Number, Phone3Type, Phone3SmsEnabled); }
        }

        /// <summary>
        /// The fourth phone.
        /// </summary>
        public Phone Phone4
        {
            get { return new Phone(Phone4Number, Phone4Type, Phone4SmsEnabled); }
        }

        /// <summary>
        /// The person's employment (the first one recorded), or null.
        /// </summary>
        public PersonEmployer CurrentEmployer
        {
            get { return new PersonEmployerFactory(Context).FindFirst("PersonUid = {0}", PersonUid); }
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

        /// <summary>
        /// The person's age group (Guid.Empty: not set).
        /// </summary>
        public Guid AgeGroup
        {
            get { return GetColumnValue<Guid>("AgeGroup"); }
            set { SetColumnValue("AgeGroup", value); }
        }

        /// <summary>
        /// The person's gender (Guid.Empty: not set).
        /// </summary>
        public Guid GenderUid
        {
            get { return GetColumnValue<Guid>("GenderUid"); }
            set { SetColumnValue("GenderUid", value); }
        }
    }
}
