/*
 * A desktop panel listing the visits of the current user as provider, with the visit-filter script
 * handler registered alongside the common one.
 */
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>The desktop's visits: the visits of the user as provider.</summary>
    public class ControlDesktopVisitFilter : ControlDesktopBrowser
    {
        public ControlDesktopVisitFilter(FormDesktop form)
        {
            Name = "controlDesktopVisitFilter";
            AddHandlers(form, (f, c) => new Web.External.Desktop.VisitFilter(f, c));
        }

        protected override object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            // The rows are neither sorted nor limited here. With no runtime context,
            // CurrentUserUid is Guid.Empty.
            return new ObjectFactory<ViewVisitFilter>(context).Find("ProviderUid = {0}", CurrentUserUid);
        }
    }
}
