using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A part of a patient's chart (a visit comment, a medication, ...) that is kept out of what
    /// is printed or shown to others.
    /// </summary>
    public class RestrictedChartItem : EntityObject
    {
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The uid of the restricted item.
        /// </summary>
        public Guid ItemUid
        {
            get { return GetColumnValue<Guid>("ItemUid"); }
        }
    }
}
