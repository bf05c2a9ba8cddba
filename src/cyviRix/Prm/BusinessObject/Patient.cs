using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient: the person and the patient's practice data.
    /// </summary>
    [EntityTable(PrimaryKey = "PersonUid")]
    public class Patient : EntityObject
    {
        /// <summary>
        /// The patient's person.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }
    }
}
