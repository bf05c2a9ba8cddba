using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person in the role of provider.
    /// </summary>
    [EntityTable("Provider", PrimaryKey = "PersonUid")]
    public class Provider : EntityObject
    {
        /// <summary>
        /// The provider (the person's uid).
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The provider's person.
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PersonUid"); }
        }
    }
}
