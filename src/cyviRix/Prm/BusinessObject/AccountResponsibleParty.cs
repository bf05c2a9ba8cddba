using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Who pays an account.
    /// </summary>
    public class AccountResponsibleParty : EntityObject
    {
        /// <summary>
        /// The responsible party's uid.
        /// </summary>
        public Guid AccountResponsiblePartyUid
        {
            get { return GetColumnValue<Guid>("AccountResponsiblePartyUid"); }
        }

        /// <summary>
        /// The party's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The company responsible, when it is a company (Guid.Empty: a person).
        /// </summary>
        public Guid CorporationUid
        {
            get { return GetColumnValue<Guid>("CorporationUid"); }
            set { SetColumnValue("CorporationUid", value); }
        }

        /// <summary>
        /// The company responsible, when it is a company.
        /// </summary>
        public Corporation Corporation
        {
            get { return GetRelatedObject<Corporation>("CorporationUid"); }
        }
    }
}
