using System;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>
    /// What an outside program may ask of the running client over .NET Remoting
    /// (tcp://localhost:2776/PrmClientCommunication).
    /// </summary>
    public interface IPrmClientCommunication
    {
        void Logon();

        void OpenPatient(PrmClientCommunication_PatientOperation patientOperation, Guid patientUid, string externalId, string mrn);

        void FindPatient(string first, string last, string externalid, string mrn, string socialsecuritynumber, string primaryphone, string birthdate);

        void OpenSuperbill(Guid superbillUid, string externalId);

        string VoiceCommand(string verb, string noun);

        IntPtr GetMainWindowHandle();

        IntPtr GetProcessHandle();
    }
}
