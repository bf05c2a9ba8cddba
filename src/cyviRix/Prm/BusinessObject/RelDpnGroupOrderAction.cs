using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An order action of a document plan group.
    /// </summary>
    public class RelDpnGroupOrderAction : EntityObject
    {
        /// <summary>
        /// The action's uid.
        /// </summary>
        public Guid RelDpnGroupOrderActionUid
        {
            get { return GetColumnValue<Guid>("RelDpnGroupOrderActionUid"); }
        }

        /// <summary>
        /// The group.
        /// </summary>
        public Guid DpnGroupUid
        {
            get { return GetColumnValue<Guid>("DpnGroupUid"); }
            set { SetColumnValue("DpnGroupUid", value); }
        }

        /// <summary>
        /// What the action does (sending a document, for example).
        /// </summary>
        public Guid ProductParameterUid
        {
            get { return GetColumnValue<Guid>("ProductParameterUid"); }
            set { SetColumnValue("ProductParameterUid", value); }
        }
    }
}
