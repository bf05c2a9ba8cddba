using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A visit as visit lists show it.
    /// </summary>
    [EntityTable("ViewVisit", PrimaryKey = "VisitUid")]
    public class ViewVisit : EntityObject
    {
        /// <summary>
        /// The visit.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The day of the visit.
        /// </summary>
        public DateTime? VisitDate
        {
            get { return GetColumnValue<DateTime?>("VisitDate"); }
        }

        /// <summary>
        /// The provider seen.
        /// </summary>
        public string Provider
        {
            get { return GetColumnValue<string>("Provider"); }
        }
    }
}
