using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The find view of users: one row per user, keyed by the user's PersonUid.
    /// </summary>
    [EntityTable("ViewFindUser", PrimaryKey = "PersonUid")]
    public class ViewFindUser : EntityObject
    {
        /// <summary>
        /// The user's person.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The user's full name.
        /// </summary>
        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
        }
    }
}
