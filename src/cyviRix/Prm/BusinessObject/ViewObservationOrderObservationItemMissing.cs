using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A test of an order's panel that the results lack.
    /// </summary>
    public class ViewObservationOrderObservationItemMissing : EntityObject
    {
        /// <summary>
        /// The order.
        /// </summary>
        public Guid ObservationOrderUid
        {
            get { return GetColumnValue<Guid>("ObservationOrderUid"); }
        }

        /// <summary>
        /// The test.
        /// </summary>
        public Guid ObservationItemUid
        {
            get { return GetColumnValue<Guid>("ObservationItemUid"); }
        }

        /// <summary>
        /// The test name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The test.
        /// </summary>
        public ObservationItem ObservationItem
        {
            get { return GetRelatedObject<ObservationItem>("ObservationItemUid"); }
        }
    }
}
