using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Scheduler
{
    /// <summary>
    /// Edits an appointment.
    /// </summary>
    public class ControlAppointmentEdit : PrmDOUserControl
    {
        /// <summary>The appointment edited.</summary>
        public cyviRix.Prm.BusinessObject.Appointment Appointment { get; set; }
    }
}
