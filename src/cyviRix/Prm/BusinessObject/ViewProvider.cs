using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider with the name lists show.
    /// </summary>
    [EntityTable(PrimaryKey = "PersonUid")]
    public class ViewProvider : EntityObject
    {
        /// <summary>
        /// The provider's name.
        /// </summary>
        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
        }

        /// <summary>
        /// The provider's person.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }
    }
}
