using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person (patient, provider, user ...).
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
    }
}
