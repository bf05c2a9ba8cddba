using cyviRix.FrameworkBO.Services.Connect.Models;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>The Connect scheduling integration: appointments and the lists they refer to, sent to the partner.</summary>
    public interface IConnectClientEndpoint
    {
        bool Activate();

        bool Deactivate();

        ConnectProviderConfiguration GetConnectProviderConfiguration();

        string SendAppointment(AppointmentForConnect appointment);

        string PurgeAppointment(string appointmentId);

        bool SendAppointmentTypes();

        bool SendLocations();

        bool SendProviders();

        string GetAppointmentStatus(string appointmentId);
    }
}
