using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The find view of persons: one row per person, keyed by the person's PersonUid.
    /// </summary>
    [EntityTable("ViewFindPerson", PrimaryKey = "PersonUid")]
    public class ViewFindPerson : EntityObject
    {
        /// <summary>
        /// The person's person.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The person's full name.
        /// </summary>
        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
        }
    }
}
