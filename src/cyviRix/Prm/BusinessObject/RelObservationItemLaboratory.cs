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
            set { SetColumnValue("ObservationItemUid", value); }
        }

        /// <summary>
        /// The laboratory.
        /// </summary>
        public Guid LaboratoryUid
        {
            get { return GetColumnValue<Guid>("LaboratoryUid"); }
            set { SetColumnValue("LaboratoryUid", value); }
        }

        /// <summary>
        /// The lowest normal value.
        /// </summary>
        public string StringMin
        {
            get { return GetColumnValue<string>("StringMin"); }
            set { SetColumnValue("StringMin", value); }
        }

        /// <summary>
        /// The highest normal value.
        /// </summary>
        public string StringMax
        {
            get { return GetColumnValue<string>("StringMax"); }
            set { SetColumnValue("StringMax", value); }
        }
    }
}
