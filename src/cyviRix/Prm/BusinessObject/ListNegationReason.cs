using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A reason a service was not done (negation reason).
    /// </summary>
    public class ListNegationReason : EntityObject
    {
        /// <summary>
        /// The reason's uid.
        /// </summary>
        public Guid NegationReasonUid
        {
            get { return GetColumnValue<Guid>("NegationReasonUid"); }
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
    }
}
