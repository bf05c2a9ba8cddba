using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A company: an employer, an insurer, a practice.
    /// </summary>
    public class Corporation : EntityObject
    {
        /// <summary>
        /// The company's uid.
        /// </summary>
        public Guid CorporationUid
        {
            get { return GetColumnValue<Guid>("CorporationUid"); }
        }

        /// <summary>
        /// The company's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }
    }
}
