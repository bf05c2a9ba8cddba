using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Where a reminder call for an appointment stands (left message, confirmed ...).
    /// </summary>
    public class ListCallConfirmStatus : EntityObject
    {
        /// <summary>
        /// The status's code the schedule shows.
        /// </summary>
        public string Val
        {
            get { return GetColumnValue<string>("Val"); }
            set { SetColumnValue("Val", value); }
        }

        /// <summary>
        /// The status's uid.
        /// </summary>
        public Guid CallConfirmStatusUid
        {
            get { return GetColumnValue<Guid>("CallConfirmStatusUid"); }
        }
    }
}
