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
        /// The full name as shown.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The name as the practice's lists show it.
        /// </summary>
        public string InternalName
        {
            get { return GetColumnValue<string>("InternalName"); }
            set { SetColumnValue("InternalName", value); }
        }
    }
}
