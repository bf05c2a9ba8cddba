using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// One change of a lab order's result status.
    /// </summary>
    public class ViewOrderResultStatusHistory : EntityObject
    {
        /// <summary>
        /// The order.
        /// </summary>
        public Guid ObservationOrderUid
        {
            get { return GetColumnValue<Guid>("ObservationOrderUid"); }
        }

        /// <summary>
        /// When the status changed, as text.
        /// </summary>
        public string ChangeDateTime
        {
            get { return GetColumnValue<string>("ChangeDateTime"); }
        }

        /// <summary>
        /// When the status changed.
        /// </summary>
        public DateTime HistoryLastModifiedDate
        {
            get { return GetColumnValue<DateTime>("HistoryLastModifiedDate"); }
        }

        /// <summary>
        /// The status given.
        /// </summary>
        public string ResultStatusName
        {
            get { return GetColumnValue<string>("ResultStatusName"); }
        }

        /// <summary>
        /// Who gave it.
        /// </summary>
        public string ModifyPersonName
        {
            get { return GetColumnValue<string>("ModifyPersonName"); }
        }
    }
}
