using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A pharmacy as the pharmacy find lists it.
    /// </summary>
    [EntityTable("ViewPharmacy", PrimaryKey = "PharmacyUid")]
    public class ViewPharmacy : EntityObject
    {
        /// <summary>
        /// The pharmacy.
        /// </summary>
        public Guid PharmacyUid
        {
            get { return GetColumnValue<Guid>("PharmacyUid"); }
        }

        /// <summary>
        /// The pharmacy's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
