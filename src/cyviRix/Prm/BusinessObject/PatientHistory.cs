using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An entry of a patient's history, in a history group, with its answered questions.
    /// </summary>
    public class PatientHistory : EntityObject
    {
        /// <summary>
        /// The place of the entry's history group among the groups.
        /// </summary>
        public int HistoryGroupDisplayOrder
        {
            get { return GetColumnValue<int>("HistoryGroupDisplayOrder"); }
            set { SetColumnValue("HistoryGroupDisplayOrder", value); }
        }

        /// <summary>
        /// The name of the entry's history group.
        /// </summary>
        public string HistoryGroupName
        {
            get { return GetColumnValue<string>("HistoryGroupName"); }
            set { SetColumnValue("HistoryGroupName", value); }
        }

        /// <summary>
        /// The entry's details (questions and answers).
        /// </summary>
        public IEntityObjectList<PatientHistoryDetail> PatientHistoryDetailPatientHistory
        {
            get { return GetRelatedObjects<PatientHistoryDetail>("PatientHistoryUid"); }
        }
    }
}
