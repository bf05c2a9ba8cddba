using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A company in the role of medical services provider.
    /// </summary>
    [EntityTable("MedicalServicesProvider", PrimaryKey = "CorporationUid")]
    public class MedicalServicesProvider : EntityObject
    {
        /// <summary>
        /// The company.
        /// </summary>
        public Guid CorporationUid
        {
            get { return GetColumnValue<Guid>("CorporationUid"); }
        }

        /// <summary>
        /// The company.
        /// </summary>
        public Corporation Corporation
        {
            get { return GetRelatedObject<Corporation>("CorporationUid"); }
        }
    }
}
