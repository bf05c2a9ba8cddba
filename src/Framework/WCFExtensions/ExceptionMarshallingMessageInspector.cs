using cyviRix.Prm.Client.Data;

namespace Framework.WCFExtensions
{
    /// <summary>What the client sends with each call to the application server.</summary>
    public static class ExceptionMarshallingMessageInspector
    {
        /// <summary>The session the calls travel with: the one the server issued at login, or null.</summary>
        public static string CustomSessionId
        {
            get { return PrmApplication.RuntimeContext?.Server?.SessionToken; }
        }
    }
}
