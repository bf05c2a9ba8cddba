using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person as a patient of the practice; the patient's uid is the person's.
    /// </summary>
    public class Patient : EntityObject
    {
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }
    }
}
