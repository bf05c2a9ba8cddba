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
        /// The name as headings show it: first last.
        /// </summary>
        public string FullName
        {
            get { return FirstName + " " + LastName; }
        }

        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        public DateTime? Birthdate
        {
            get { return GetColumnValue<DateTime?>("Birthdate"); }
        }

        /// <summary>
        /// The name as the practice's lists show it.
        /// </summary>
        public string InternalName
        {
            get { return GetColumnValue<string>("InternalName"); }
        }
    }
}
