using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person: patient, provider or user.
    /// </summary>
    public class Person : EntityObject
    {
        /// <summary>
        /// The person.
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
        }

        /// <summary>
        /// The last name.
        /// </summary>
        public string LastName
        {
            get { return GetColumnValue<string>("LastName"); }
        }

        /// <summary>
        /// The name as lists show it: last name, first name.
        /// </summary>
        public string FullName
        {
            get { return LastName + ", " + FirstName; }
        }
    }
}
