using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>
    /// A script handler: an object page script reaches through the browser as
    /// cyviRix.&lt;ShortClassName&gt;.&lt;member&gt;.
    /// </summary>
    public interface IExternalHandler
    {
        /// <summary>The form the handler works for; null for a handler built for a control alone.</summary>
        PrmDOForm ParentForm { get; }
    }
}
