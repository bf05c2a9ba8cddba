using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A test (observation) a laboratory reports.
    /// </summary>
    public class ObservationItem : EntityObject
    {
        /// <summary>
        /// The test name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The unit of its values.
        /// </summary>
        public string Measurement
        {
            get { return GetColumnValue<string>("Measurement"); }
        }
    }
}
