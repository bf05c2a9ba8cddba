using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A place the practice sees patients.
    /// </summary>
    public class ListServiceSite : EntityObject
    {
        /// <summary>
        /// The site's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The site's uid.
        /// </summary>
        public Guid ServiceSiteUid
        {
            get { return GetColumnValue<Guid>("ServiceSiteUid"); }
        }
    }
}
