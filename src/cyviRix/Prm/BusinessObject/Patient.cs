using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient of the practice.
    /// </summary>
    public class Patient : EntityObject
    {
        /// <summary>
        /// The patient's person (same uid).
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PatientUid"); }
        }
    }
}
