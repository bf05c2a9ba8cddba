using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An answer of a patient history item (an allergen, a reaction, ...).
    /// </summary>
    public class PatientHistoryDetail : EntityObject
    {
        /// <summary>
        /// The history entry the detail belongs to.
        /// </summary>
        public Guid PatientHistoryUid
        {
            get { return GetColumnValue<Guid>("PatientHistoryUid"); }
            set { SetColumnValue("PatientHistoryUid", value); }
        }

        /// <summary>
        /// The question.
        /// </summary>
        public string QuestionName
        {
            get { return GetColumnValue<string>("QuestionName"); }
            set { SetColumnValue("QuestionName", value); }
        }

        /// <summary>
        /// The answer.
        /// </summary>
        public string AnswerName
        {
            get { return GetColumnValue<string>("AnswerName"); }
            set { SetColumnValue("AnswerName", value); }
        }

        /// <summary>
        /// The place of the question among the group's questions (DB null when none is set).
        /// </summary>
        public int QuestionDisplayOrder
        {
            get { return GetColumnValue<int>("QuestionDisplayOrder"); }
            set { SetColumnValue("QuestionDisplayOrder", value); }
        }
    }
}
