using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient's visit (encounter), usually for an appointment.
    /// </summary>
    public class Visit : EntityObject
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
        /// The appointment of the visit; DB null for a visit without one.
        /// </summary>
        public Guid AppointmentUid
        {
            get { return GetColumnValue<Guid>("AppointmentUid"); }
            set { SetColumnValue("AppointmentUid", value); }
        }

        /// <summary>
        /// The visit's uid.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The plan of the visit; null when it has none.
        /// </summary>
        public VisitPlan VisitPlanVisit
        {
            get
            {
                IEntityObjectList<VisitPlan> plans = GetRelatedObjects<VisitPlan>("VisitUid");
                return plans.Count == 0 ? null : plans[0];
            }
        }
    }
}
