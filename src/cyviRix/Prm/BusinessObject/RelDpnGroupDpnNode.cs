using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A node of a document plan group (a choice the plan asks for).
    /// </summary>
    public class RelDpnGroupDpnNode : EntityObject
    {
        /// <summary>
        /// The node of the group.
        /// </summary>
        public Guid RelDpnGroupDpnNodeUid
        {
            get { return GetColumnValue<Guid>("RelDpnGroupDpnNodeUid"); }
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
        /// The kind of node.
        /// </summary>
        public Guid DpnNodeUid
        {
            get { return GetColumnValue<Guid>("DpnNodeUid"); }
            set { SetColumnValue("DpnNodeUid", value); }
        }

        /// <summary>
        /// True for an answer, false for a question.
        /// </summary>
        public bool IsNodeLeaf
        {
            get { return GetColumnValue<bool>("IsNodeLeaf"); }
            set { SetColumnValue("IsNodeLeaf", value); }
        }

        /// <summary>
        /// The age group it is for (Guid.Empty: all).
        /// </summary>
        public Guid AgeGroupUid
        {
            get { return GetColumnValue<Guid>("AgeGroupUid"); }
            set { SetColumnValue("AgeGroupUid", value); }
        }

        /// <summary>
        /// The gender it is for (Guid.Empty: all).
        /// </summary>
        public Guid GenderUid
        {
            get { return GetColumnValue<Guid>("GenderUid"); }
            set { SetColumnValue("GenderUid", value); }
        }

        /// <summary>
        /// The node's common settings (hidden, inactive).
        /// </summary>
        public Guid BusinessObjectUid
        {
            get { return GetColumnValue<Guid>("BusinessObjectUid"); }
            set { SetColumnValue("BusinessObjectUid", value); }
        }
    }
}
