using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A group of the patient history questionnaire (drug allergies, social history, ...).
    /// </summary>
    public class HistoryGroup : EntityObject
    {
        /// <summary>
        /// The group's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// Where the group is shown.
        /// </summary>
        public int DisplayOrder
        {
            get { return GetColumnValue<int>("DisplayOrder"); }
        }
    }
}
