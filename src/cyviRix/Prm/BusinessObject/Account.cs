using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient account.
    /// </summary>
    public class Account : EntityObject
    {
        /// <summary>
        /// The account's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The patient the account belongs to.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The person named by <see cref="PersonUid"/>.
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PersonUid"); }
        }
    }
}
