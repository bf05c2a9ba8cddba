using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The common settings of a configurable item (its BusinessObject row): hidden or inactive.
    /// </summary>
    [EntityTable("BusinessObject", PrimaryKey = "BusinessObjectUid")]
    public class BusinessObjectSettings : EntityObject
    {
        /// <summary>
        /// The item.
        /// </summary>
        public Guid BusinessObjectUid
        {
            get { return GetColumnValue<Guid>("BusinessObjectUid"); }
        }

        /// <summary>
        /// True when the item is hidden.
        /// </summary>
        public bool Hide
        {
            get { return GetColumnValue<bool>("Hide"); }
            set { SetColumnValue("Hide", value); }
        }

        /// <summary>
        /// True when the item is no longer used.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
            set { SetColumnValue("Inactive", value); }
        }
    }
}
