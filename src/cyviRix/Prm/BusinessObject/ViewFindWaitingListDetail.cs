using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A waiting-list entry as the waiting-list slider lists it.
    /// </summary>
    [EntityTable(PrimaryKey = "RelWaitingListWaitingListDetailUid")]
    public class ViewFindWaitingListDetail : EntityObject
    {
        /// <summary>
        /// The entry.
        /// </summary>
        public Guid RelWaitingListWaitingListDetailUid
        {
            get { return GetColumnValue<Guid>("RelWaitingListWaitingListDetailUid"); }
        }

        /// <summary>
        /// The waiting list.
        /// </summary>
        public Guid WaitingListUid
        {
            get { return GetColumnValue<Guid>("WaitingListUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The patient's name.
        /// </summary>
        public string FullName
        {
            get { return GetColumnValue<string>("FullName"); }
        }

        /// <summary>
        /// The calendar wished for.
        /// </summary>
        public Guid CalendarUid
        {
            get { return GetColumnValue<Guid>("CalendarUid"); }
        }

        /// <summary>
        /// The appointment type wished for.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
        }

        /// <summary>
        /// Notes on the entry.
        /// </summary>
        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
        }

        /// <summary>
        /// True once the entry is done with.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
        }

        /// <summary>
        /// When the entry was made.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
        }
    }
}
