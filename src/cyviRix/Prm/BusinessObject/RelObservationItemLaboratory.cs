using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The reference range a laboratory gives a test.
    /// </summary>
    public class RelObservationItemLaboratory : EntityObject
    {
        /// <summary>
        /// The test.
        /// </summary>
        public Guid ObservationItemUid
        {
            get { return GetColumnValue<Guid>("ObservationItemUid"); }
        }

        /// <summary>
        /// The laboratory.
        /// </summary>
        public Guid LaboratoryUid
        {
            get { return GetColumnValue<Guid>("LaboratoryUid"); }
        }

        /// <summary>
        /// The lowest normal value.
        /// </summary>
        public string StringMin
        {
            get { return GetColumnValue<string>("StringMin"); }
        }

        /// <summary>
        /// The highest normal value.
        /// </summary>
        public string StringMax
        {
            get { return GetColumnValue<string>("StringMax"); }
        }
    }
}
