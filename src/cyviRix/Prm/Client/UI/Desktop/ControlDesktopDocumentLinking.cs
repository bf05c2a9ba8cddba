/*
 * A desktop panel that lists every document-linking folder row, read again from the browser's
 * context on each refresh. Its page script reaches the rows through the document-linking handler
 * and the common handler.
 */
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>The desktop's unlinked documents: the document-linking folders with their counts.</summary>
    public class ControlDesktopDocumentLinking : ControlDesktopBrowser
    {
        public ControlDesktopDocumentLinking(FormDesktop form)
        {
            Name = "controlDesktopDocumentLinking";
            AddHandlers(form, (f, c) => new Web.External.Desktop.DocumentLinkingHandler(f, c));
        }

        protected override object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            // The order is always folder name ascending; the panel's SortColumn and SortDirection
            // are not consulted.
            return new ObjectFactory<DocumentLinkingDesktop>(context).FindAllObjects().GetSortedList("FolderName", SortDirection.Ascending);
        }
    }
}
