using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A pharmacy fill of a prescription (Surescripts fill status).
    /// </summary>
    public class ViewFindFills : EntityObject
    {
        /// <summary>
        /// The prescriber.
        /// </summary>
        public string Provider
        {
            get { return GetColumnValue<string>("Provider"); }
            set { SetColumnValue("Provider", value); }
        }

        /// <summary>
        /// The drug dispensed.
        /// </summary>
        public string name
        {
            get { return GetColumnValue<string>("name"); }
            set { SetColumnValue("name", value); }
        }

        /// <summary>
        /// The quantity dispensed.
        /// </summary>
        public string quantity
        {
            get { return GetColumnValue<string>("quantity"); }
            set { SetColumnValue("quantity", value); }
        }

        /// <summary>
        /// The unit of the quantity (NCPDP code or unit name).
        /// </summary>
        public string quantityQualifier
        {
            get { return GetColumnValue<string>("quantityQualifier"); }
            set { SetColumnValue("quantityQualifier", value); }
        }

        /// <summary>
        /// When it was last filled.
        /// </summary>
        public DateTime LastFillDate
        {
            get { return GetColumnValue<DateTime>("LastFillDate"); }
            set { SetColumnValue("LastFillDate", value); }
        }

        /// <summary>
        /// When it was written.
        /// </summary>
        public DateTime WrittenDate
        {
            get { return GetColumnValue<DateTime>("WrittenDate"); }
            set { SetColumnValue("WrittenDate", value); }
        }

        /// <summary>
        /// When it takes effect.
        /// </summary>
        public DateTime EffectiveDate
        {
            get { return GetColumnValue<DateTime>("EffectiveDate"); }
            set { SetColumnValue("EffectiveDate", value); }
        }

        /// <summary>
        /// When it expires.
        /// </summary>
        public DateTime ExpirationDate
        {
            get { return GetColumnValue<DateTime>("ExpirationDate"); }
            set { SetColumnValue("ExpirationDate", value); }
        }
    }
}
