using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A contact person of a person.
    /// </summary>
    public class PersonContact : EntityObject
    {
        /// <summary>
        /// The contact's uid.
        /// </summary>
        public Guid PersonContactUid
        {
            get { return GetColumnValue<Guid>("PersonContactUid"); }
        }

        /// <summary>
        /// The person whose contact it is.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
            set { SetColumnValue("PersonUid", value); }
        }

        /// <summary>
        /// The contact person.
        /// </summary>
        public Guid ContactPersonUid
        {
            get { return GetColumnValue<Guid>("ContactPersonUid"); }
            set { SetColumnValue("ContactPersonUid", value); }
        }

        /// <summary>
        /// The contact person.
        /// </summary>
        public Person ContactPerson
        {
            get { return GetRelatedObject<Person>("ContactPersonUid"); }
        }

        /// <summary>
        /// The relationship to the person.
        /// </summary>
        public string Relationship
        {
            get { return GetColumnValue<string>("Relationship"); }
            set { SetColumnValue("Relationship", value); }
        }
    }
}
