using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A reason a prescription is held back from transmission (Do Not Send).
    /// </summary>
    public class ListRxWorkflowStatus : EntityObject
    {
        /// <summary>
        /// The reason's uid.
        /// </summary>
        public Guid RxWorkflowStatusUid
        {
            get { return GetColumnValue<Guid>("RxWorkflowStatusUid"); }
        }

        /// <summary>
        /// The reason.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// True when the reason is no longer offered.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
        }

        /// <summary>
        /// True for a reason the practice added.
        /// </summary>
        public bool UserDefined
        {
            get { return GetColumnValue<bool>("UserDefined"); }
        }
    }
}
