using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms.PrmSystem
{
    /// <summary>
    /// The classic logon dialog. The browser login page has taken its place, so the program
    /// shows none; <see cref="PrmClientCommunication.LogonDialog"/> stays null.
    /// </summary>
    public class LogonDialog : PrmForm
    {
    }
}
