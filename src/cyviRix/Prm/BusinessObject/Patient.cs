using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person as a patient of the practice.
    /// </summary>
    [EntityTable("Patient", PrimaryKey = "PersonUid")]
    public class Patient : EntityObject
    {
        /// <summary>
        /// The person.
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PersonUid"); }
        }
    }
}
