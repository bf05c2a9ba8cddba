using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An item of a patient's history (an allergy, a habit, ...), active for a time.
    /// </summary>
    public class PatientHistory : EntityObject
    {
        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The group of the item.
        /// </summary>
        public Guid HistoryGroupUid
        {
            get { return GetColumnValue<Guid>("HistoryGroupUid"); }
        }

        /// <summary>
        /// The group of the item.
        /// </summary>
        public HistoryGroup HistoryGroup
        {
            get { return GetRelatedObject<HistoryGroup>("HistoryGroupUid"); }
        }

        /// <summary>
        /// When it became active.
        /// </summary>
        public DateTime ActiveDate
        {
            get { return GetColumnValue<DateTime>("ActiveDate"); }
        }

        /// <summary>
        /// When it became inactive; null while active.
        /// </summary>
        public DateTime? InactiveDate
        {
            get { return GetColumnValue<DateTime?>("InactiveDate"); }
        }

        /// <summary>
        /// The answers of the item.
        /// </summary>
        public IEntityObjectList<PatientHistoryDetail> PatientHistoryDetailPatientHistory
        {
            get { return GetRelatedObjects<PatientHistoryDetail>("PatientHistoryUid"); }
        }

        /// <summary>
        /// The name of the entry's history group: as stored, else its group's.
        /// </summary>
        public string HistoryGroupName
        {
            get { return IsDBNullValue("HistoryGroupName") ? (HistoryGroup == null ? string.Empty : HistoryGroup.Name) : GetColumnValue<string>("HistoryGroupName"); }
            set { SetColumnValue("HistoryGroupName", value); }
        }

        /// <summary>
        /// The place of the entry's history group among the groups.
        /// </summary>
        public int HistoryGroupDisplayOrder
        {
            get { return GetColumnValue<int>("HistoryGroupDisplayOrder"); }
            set { SetColumnValue("HistoryGroupDisplayOrder", value); }
        }
    }
}
