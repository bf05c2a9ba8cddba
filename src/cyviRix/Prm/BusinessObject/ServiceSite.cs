using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A place where care is given, with its phones.
    /// </summary>
    public class ServiceSite : EntityObject
    {
        /// <summary>
        /// The site's main phone.
        /// </summary>
        public Phone Phone1
        {
            get { return new Phone(Phone1Number, "Phone", false); }
        }

        /// <summary>
        /// The site's second phone.
        /// </summary>
        public Phone Phone2
        {
            get { return new Phone(Phone2Number, "Phone", false); }
        }

        /// <summary>
        /// The number of the site's main phone.
        /// </summary>
        public string Phone1Number
        {
            get { return GetColumnValue<string>("Phone1Number"); }
        }

        /// <summary>
        /// The number of the site's second phone.
        /// </summary>
        public string Phone2Number
        {
            get { return GetColumnValue<string>("Phone2Number"); }
        }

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
