using System;

namespace cyviRix.Prm.BusinessObject.NonEntityObjects.Recalls
{
    /// <summary>
    /// A recall of a visit as the checkout shows it: its timeframe and the appointment booked for it.
    /// </summary>
    public class RecallForAppointment
    {
        public Guid? PatientRecallUid { get; set; }

        /// <summary>
        /// The appointment booked for the recall; null while it is not scheduled.
        /// </summary>
        public Guid? AppointmentUid { get; set; }

        public DateTime? AppointmentStartDateTime { get; set; }

        public int? ReturnDateNumber { get; set; }

        public string ReturnDatePeriod { get; set; }

        /// <summary>
        /// The timeframe as text ("2 weeks"); null without one.
        /// </summary>
        public string ReturnDateDisplayText { get; set; }

        public string PrnText { get; set; }

        public string SymptomText { get; set; }

        public string Notes { get; set; }

        public Guid? VisitCommentUid { get; set; }
    }
}
