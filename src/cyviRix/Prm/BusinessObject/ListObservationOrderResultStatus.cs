using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A result status a practice gives lab orders (received, reviewed, patient notified, ...).
    /// </summary>
    public class ListObservationOrderResultStatus : EntityObject
    {
        /// <summary>
        /// The status name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }
    }
}
