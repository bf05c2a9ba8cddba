using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person: patient, provider, user or contact.
    /// </summary>
    public class Person : EntityObject
    {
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
        /// The full name as shown.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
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
