using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A provider's practice data (keyed by the provider's person).
    /// </summary>
    [EntityTable(PrimaryKey = "PersonUid")]
    public class Provider : EntityObject
    {
        /// <summary>
        /// The provider who bills for this provider's work; Guid.Empty: the provider.
        /// </summary>
        public Guid DefaultBillingProviderUid
        {
            get { return GetColumnValue<Guid>("DefaultBillingProviderUid"); }
            set { SetColumnValue("DefaultBillingProviderUid", value); }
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
