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
        /// The item.
        /// </summary>
        public Guid PatientHistoryUid
        {
            get { return GetColumnValue<Guid>("PatientHistoryUid"); }
        }

        /// <summary>
        /// The question.
        /// </summary>
        public string QuestionName
        {
            get { return GetColumnValue<string>("QuestionName"); }
        }

        /// <summary>
        /// The answer.
        /// </summary>
        public string AnswerName
        {
            get { return GetColumnValue<string>("AnswerName"); }
        }

        /// <summary>
        /// Where the question is shown.
        /// </summary>
        public int QuestionDisplayOrder
        {
            get { return GetColumnValue<int>("QuestionDisplayOrder"); }
        }
    }
}
