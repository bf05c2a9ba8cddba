using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A comment of a visit; its text fields are RTF that may carry handwriting ink.
    /// </summary>
    public class VisitComment : EntityObject
    {
        /// <summary>
        /// The comment's uid.
        /// </summary>
        public Guid VisitCommentUid
        {
            get { return GetColumnValue<Guid>("VisitCommentUid"); }
        }

        /// <summary>
        /// The comment's order within the visit.
        /// </summary>
        public int DisplayOrder
        {
            get { return GetColumnValue<int>("DisplayOrder"); }
        }

        /// <summary>
        /// The instructions for the patient education form (RTF).
        /// </summary>
        public string EduFormComment
        {
            get { return GetColumnValue<string>("EduFormComment"); }
        }

        /// <summary>
        /// The instructions for the patient (RTF).
        /// </summary>
        public string PatientInstruction
        {
            get { return GetColumnValue<string>("PatientInstruction"); }
        }

        /// <summary>
        /// The plan (RTF).
        /// </summary>
        public string PlanComment
        {
            get { return GetColumnValue<string>("PlanComment"); }
        }

        /// <summary>
        /// The visit the comment belongs to.
        /// </summary>
        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }
    }
}
