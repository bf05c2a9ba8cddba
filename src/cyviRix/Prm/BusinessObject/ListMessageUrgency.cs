using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An urgency of messages; the message centre counts show one column each.
    /// </summary>
    public class ListMessageUrgency : EntityObject
    {
        /// <summary>
        /// The urgency name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The short name shown as the column heading.
        /// </summary>
        public string ExternalID
        {
            get { return GetColumnValue<string>("ExternalID"); }
        }

        /// <summary>
        /// The colour the urgency is shown in.
        /// </summary>
        public string HTMLColor
        {
            get { return GetColumnValue<string>("HTMLColor"); }
        }
    }
}
