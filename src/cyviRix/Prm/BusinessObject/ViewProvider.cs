using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider as provider lists show it.
    /// </summary>
    [EntityTable("ViewProvider", PrimaryKey = "ProviderUid")]
    public class ViewProvider : EntityObject
    {
        /// <summary>
        /// The provider.
        /// </summary>
        public Guid ProviderUid
        {
            get { return GetColumnValue<Guid>("ProviderUid"); }
        }

        /// <summary>
        /// The provider's name as the practice writes it.
        /// </summary>
        public string FormattedInternalName
        {
            get { return GetColumnValue<string>("FormattedInternalName"); }
        }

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
