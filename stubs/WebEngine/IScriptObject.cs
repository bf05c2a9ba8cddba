// Stand-in for the embedded browser's rendering engine (the Internet Explorer WebBrowser control;
// it cannot run under Mono). See WebView.cs.
using System.Threading.Tasks;

namespace WebEngine
{
    /// <summary>
    /// The host's script object (window.external): page script reaches its objects by name as
    /// cyviRix.&lt;object&gt;.&lt;member&gt;.
    /// </summary>
    public interface IScriptObject
    {
        /// <summary>
        /// Calls the member of the named object: a method with <paramref name="args"/>, a property
        /// read (no arguments) or, when <paramref name="assign"/> is true, a property write of
        /// args[0]. The task gives the member's result.
        /// </summary>
        Task<object> Invoke(string objectName, string memberName, object[] args, bool assign);
    }
}
