using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A pharmacy.
    /// </summary>
    public class ListPharmacy : EntityObject
    {
        /// <summary>
        /// The pharmacy's uid.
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
            set { SetColumnValue("Name", value); }
        }
    }
}
