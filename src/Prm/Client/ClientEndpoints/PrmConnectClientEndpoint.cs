/*
 * Forwards connect-provider operations to a remote task-manager client, one blocking call per
 * method. It uses the generic StartSyncTaskWithMethod, so each result comes back already typed
 * instead of as object. Each method passes a string literal equal to its own name, followed by its
 * argument if it has one.
 */
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.Services.Connect.Models;
using cyviRix.Prm.Client.Interfaces;

namespace Prm.Client.ClientEndpoints
{
    public class PrmConnectClientEndpoint : IConnectClientEndpoint
    {
        /// <summary>
        /// Injected once and shared by all methods; generic on IConnectClientEndpoint, the same
        /// contract this class implements.
        /// </summary>
        private readonly IPrmSyncTaskManagerClient<IConnectClientEndpoint> prmSyncTaskManagerClient;

        public PrmConnectClientEndpoint(IPrmSyncTaskManagerClient<IConnectClientEndpoint> prmSyncTaskManagerClient)
        {
            this.prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        public bool Activate()
        {
            // The generic argument fixes the expected result type, and the literal names the
            // remote operation, so renaming this method leaves the call unchanged.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("Activate");
        }

        public bool Deactivate()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("Deactivate");
        }

        public ConnectProviderConfiguration GetConnectProviderConfiguration()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<ConnectProviderConfiguration>("GetConnectProviderConfiguration");
        }

        public string SendAppointment(AppointmentForConnect appointment)
        {
            // The appointment object is handed over as given, with no null check or copying on
            // this side.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<string>("SendAppointment", appointment);
        }

        public string PurgeAppointment(string appointmentId)
        {
            // The appointment id is forwarded unchanged, and the string result is returned as
            // received.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<string>("PurgeAppointment", appointmentId);
        }

        public bool SendAppointmentTypes()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("SendAppointmentTypes");
        }

        public bool SendLocations()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("SendLocations");
        }

        public bool SendProviders()
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("SendProviders");
        }

        public string GetAppointmentStatus(string appointmentId)
        {
            // The status comes back as a plain string, and no parsing or mapping to a type is done
            // here.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<string>("GetAppointmentStatus", appointmentId);
        }
    }
}
