using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A superbill: the services of a patient's visit, to be billed.
    /// </summary>
    public class Superbill : EntityObject
    {
        /// <summary>
        /// The superbill's key.
        /// </summary>
        public Guid SuperbillUid
        {
            get { return GetColumnValue<Guid>("SuperbillUid"); }
        }

        /// <summary>
        /// The patient billed.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The superbill's id in an outside system.
        /// </summary>
        public string ExternalID
        {
            get { return GetColumnValue<string>("ExternalID"); }
        }
    }
}
