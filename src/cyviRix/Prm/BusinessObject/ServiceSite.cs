using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A place the practice gives care at.
    /// </summary>
    public class ServiceSite : EntityObject
    {
        /// <summary>
        /// The site's uid.
        /// </summary>
        public Guid ServiceSiteUid
        {
            get { return GetColumnValue<Guid>("ServiceSiteUid"); }
        }

        /// <summary>
        /// The site's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }
    }
}
