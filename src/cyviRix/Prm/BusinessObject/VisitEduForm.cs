using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An education form given to the patient in a visit.
    /// </summary>
    public class VisitEduForm : EntityObject
    {
        public Guid VisitEduFormUid
        {
            get { return GetColumnValue<Guid>("VisitEduFormUid"); }
        }

        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
        }

        public Guid EduFormUid
        {
            get { return GetColumnValue<Guid>("EduFormUid"); }
        }

        public bool IsDelete
        {
            get { return GetColumnValue<bool>("IsDelete"); }
        }

        /// <summary>
        /// When the form was printed for the patient; null while it was not.
        /// </summary>
        public DateTime? PrintedDate
        {
            get { return GetColumnValue<DateTime?>("PrintedDate"); }
            set { SetColumnValue("PrintedDate", value); }
        }

        public ListEduForm EduForm
        {
            get { return GetRelatedObject<ListEduForm>("EduFormUid"); }
        }
    }
}
