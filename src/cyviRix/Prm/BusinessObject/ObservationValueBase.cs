using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The columns of an observation value.
    /// </summary>
    public abstract class ObservationValueBase : EntityObject
    {
        /// <summary>
        /// The order.
        /// </summary>
        public Guid ObservationOrderUid
        {
            get { return GetColumnValue<Guid>("ObservationOrderUid"); }
        }

        /// <summary>
        /// The value reported.
        /// </summary>
        public string ObservationValue
        {
            get { return GetColumnValue<string>("ObservationValue"); }
        }
    }
}
