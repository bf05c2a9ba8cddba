using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A service a patient had, as the health maintenance rules count it.
    /// </summary>
    public class PatientHMRuleDetail : EntityObject
    {
        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The service.
        /// </summary>
        public Guid VisitProcedureUid
        {
            get { return GetColumnValue<Guid>("VisitProcedureUid"); }
            set { SetColumnValue("VisitProcedureUid", value); }
        }

        /// <summary>
        /// The procedure.
        /// </summary>
        public Guid ProcedureUid
        {
            get { return GetColumnValue<Guid>("ProcedureUid"); }
            set { SetColumnValue("ProcedureUid", value); }
        }

        /// <summary>
        /// When it was done.
        /// </summary>
        public DateTime ServiceDate
        {
            get { return GetColumnValue<DateTime>("ServiceDate"); }
            set { SetColumnValue("ServiceDate", value); }
        }
    }
}
