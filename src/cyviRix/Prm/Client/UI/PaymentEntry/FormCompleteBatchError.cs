using cyviRix.Prm.Client.Web.External;

namespace cyviRix.Prm.Client.UI.PaymentEntry
{
    /// <summary>
    /// Lists why a batch could not be completed; its browser shows the errors, each with a link
    /// to its deposit, through the CompleteBatchExternalHandler.
    /// </summary>
    public class FormCompleteBatchError : PrmFormBrowser
    {
        /// <summary>
        /// The list of the errors in <paramref name="errorXml"/> (kept in the form's Tag).
        /// </summary>
        public FormCompleteBatchError(string errorXml)
        {
            Text = "Complete Batch";
            Tag = errorXml;
            WebBrowser.AddExternalHandler(new CompleteBatchExternalHandler(this, WebBrowser));
        }
    }
}
