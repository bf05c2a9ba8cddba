using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The settings of an integration with an outside partner, one row per partner.
    /// </summary>
    public class IntegrationDetailsCfg : EntityObject
    {
        /// <summary>
        /// The settings' uid.
        /// </summary>
        public Guid IntegrationDetailsCfgUid
        {
            get { return GetColumnValue<Guid>("IntegrationDetailsCfgUid"); }
        }

        /// <summary>
        /// The partner ("HarmonyCares").
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// True when the practice holds a licence for the integration.
        /// </summary>
        public bool Licensed
        {
            get { return GetColumnValue<bool>("Licensed"); }
            set { SetColumnValue("Licensed", value); }
        }
    }
}
