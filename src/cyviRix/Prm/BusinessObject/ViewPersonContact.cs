using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person's contact with the contact's name (a view over the contacts).
    /// </summary>
    [EntityTable("ViewPersonContact", PrimaryKey = "PersonContactUid")]
    public class ViewPersonContact : EntityObject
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
        }

        /// <summary>
        /// The relationship to the person.
        /// </summary>
        public string Relationship
        {
            get { return GetColumnValue<string>("Relationship"); }
        }
    }
}
