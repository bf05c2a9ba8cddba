using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A row of the ViewFindPatient view: a patient as the patient lookups find it.
    /// </summary>
    [EntityTable("ViewFindPatient", PrimaryKey = "PersonUid")]
    public class ViewFindPatient : EntityObject
    {
        /// <summary>
        /// The patient (person).
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The patient's id in an outside system.
        /// </summary>
        public string ExternalID
        {
            get { return GetColumnValue<string>("ExternalID"); }
        }

        /// <summary>
        /// The patient's medical record number.
        /// </summary>
        public string MedicalRecordNumber
        {
            get { return GetColumnValue<string>("MedicalRecordNumber"); }
        }

        /// <summary>
        /// The patient as captions show it (name, birth date, record number).
        /// </summary>
        public string Caption
        {
            get { return GetColumnValue<string>("Caption"); }
            set { SetColumnValue("Caption", value); }
        }
    }
}
