using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An entry of a waiting list: a patient waiting for an appointment.
    /// </summary>
    public class RelWaitingListWaitingListDetail : EntityObject
    {
        /// <summary>
        /// The waiting list.
        /// </summary>
        public Guid WaitingListUid
        {
            get { return GetColumnValue<Guid>("WaitingListUid"); }
            set { SetColumnValue("WaitingListUid", value); }
        }

        /// <summary>
        /// The patient waiting.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The calendar wished for.
        /// </summary>
        public Guid CalendarUid
        {
            get { return GetColumnValue<Guid>("CalendarUid"); }
            set { SetColumnValue("CalendarUid", value); }
        }

        /// <summary>
        /// The appointment type wished for.
        /// </summary>
        public Guid AppointmentTypeUid
        {
            get { return GetColumnValue<Guid>("AppointmentTypeUid"); }
            set { SetColumnValue("AppointmentTypeUid", value); }
        }

        /// <summary>
        /// Notes on the entry.
        /// </summary>
        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
            set { SetColumnValue("Notes", value); }
        }

        /// <summary>
        /// True once the entry is done with.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
            set { SetColumnValue("Inactive", value); }
        }

        /// <summary>
        /// When the entry was made.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
            set { SetColumnValue("CreatedDateTime", value); }
        }

        /// <summary>
        /// The entry's uid.
        /// </summary>
        public Guid RelWaitingListWaitingListDetailUid
        {
            get { return GetColumnValue<Guid>("RelWaitingListWaitingListDetailUid"); }
        }
    }
}
