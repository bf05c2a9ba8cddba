using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The primary insurance of an account, with its downloaded eRx lists.
    /// </summary>
    [EntityTable("ViewPrimaryInsurance", PrimaryKey = "AccountUid")]
    public class ViewPrimaryInsurance : EntityObject
    {
        /// <summary>
        /// The copay list of the insurance's formulary; Guid.Empty when none.
        /// </summary>
        public Guid FormularyCopayOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyCopayOrgUid"); }
            set { SetColumnValue("FormularyCopayOrgUid", value); }
        }
    }
}
