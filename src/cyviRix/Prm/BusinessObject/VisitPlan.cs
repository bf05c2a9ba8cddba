using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The plan of a visit (follow-up and the like).
    /// </summary>
    public class VisitPlan : EntityObject
    {
        /// <summary>
        /// The visit.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
            set { SetColumnValue("VisitUid", value); }
        }

        /// <summary>
        /// The follow-up appointment booked for the plan.
        /// </summary>
        public Guid FUAppointmentUid
        {
            get { return GetColumnValue<Guid>("FUAppointmentUid"); }
            set { SetColumnValue("FUAppointmentUid", value); }
        }
    }
}
