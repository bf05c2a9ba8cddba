using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient as the patient find lists it.
    /// </summary>
    [EntityTable("ViewFindPatient", PrimaryKey = "PersonUid")]
    public class ViewFindPatient : EntityObject
    {
        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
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
