using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A code of an outside source mapped to an item (a patient's barcode, for example).
    /// </summary>
    public class MapItem : EntityObject
    {
        /// <summary>
        /// The mapping's uid.
        /// </summary>
        public Guid MapItemUid
        {
            get { return GetColumnValue<Guid>("MapItemUid"); }
        }

        /// <summary>
        /// The source of the code.
        /// </summary>
        public Guid MapSourceUid
        {
            get { return GetColumnValue<Guid>("MapSourceUid"); }
            set { SetColumnValue("MapSourceUid", value); }
        }

        /// <summary>
        /// The item the code stands for.
        /// </summary>
        public Guid FindTableFromItemUid
        {
            get { return GetColumnValue<Guid>("FindTableFromItemUid"); }
            set { SetColumnValue("FindTableFromItemUid", value); }
        }

        /// <summary>
        /// The code.
        /// </summary>
        public string SubstitutionText
        {
            get { return GetColumnValue<string>("SubstitutionText"); }
            set { SetColumnValue("SubstitutionText", value); }
        }
    }
}
