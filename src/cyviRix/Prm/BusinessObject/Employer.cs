using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A company in its role of employer.
    /// </summary>
    [EntityTable("Employer", PrimaryKey = "CorporationUid")]
    public class Employer : EntityObject
    {
        /// <summary>
        /// The company.
        /// </summary>
        public Guid CorporationUid
        {
            get { return GetColumnValue<Guid>("CorporationUid"); }
        }
    }
}
