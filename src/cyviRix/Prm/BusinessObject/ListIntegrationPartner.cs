using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An outside partner the practice exchanges data with.
    /// </summary>
    public class ListIntegrationPartner : EntityObject
    {
        /// <summary>
        /// The partner's uid.
        /// </summary>
        public Guid IntegrationPartnerUid
        {
            get { return GetColumnValue<Guid>("IntegrationPartnerUid"); }
        }

        /// <summary>
        /// The partner's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// True for a health information exchange.
        /// </summary>
        public bool IsHIE
        {
            get { return GetColumnValue<bool>("IsHIE"); }
            set { SetColumnValue("IsHIE", value); }
        }

        /// <summary>
        /// True while the practice works with the partner.
        /// </summary>
        public bool Active
        {
            get { return GetColumnValue<bool>("Active"); }
            set { SetColumnValue("Active", value); }
        }
    }
}
