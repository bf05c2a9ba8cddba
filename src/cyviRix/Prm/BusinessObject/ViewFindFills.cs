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
        }

        /// <summary>
        /// The drug dispensed.
        /// </summary>
        public string name
        {
            get { return GetColumnValue<string>("name"); }
        }

        /// <summary>
        /// The quantity dispensed.
        /// </summary>
        public string quantity
        {
            get { return GetColumnValue<string>("quantity"); }
        }

        /// <summary>
        /// The unit of the quantity (NCPDP code or unit name).
        /// </summary>
        public string quantityQualifier
        {
            get { return GetColumnValue<string>("quantityQualifier"); }
        }

        /// <summary>
        /// When it was last filled.
        /// </summary>
        public DateTime LastFillDate
        {
            get { return GetColumnValue<DateTime>("LastFillDate"); }
        }

        /// <summary>
        /// When it was written.
        /// </summary>
        public DateTime WrittenDate
        {
            get { return GetColumnValue<DateTime>("WrittenDate"); }
        }

        /// <summary>
        /// When it takes effect.
        /// </summary>
        public DateTime EffectiveDate
        {
            get { return GetColumnValue<DateTime>("EffectiveDate"); }
        }

        /// <summary>
        /// When it expires.
        /// </summary>
        public DateTime ExpirationDate
        {
            get { return GetColumnValue<DateTime>("ExpirationDate"); }
        }
    }
}
