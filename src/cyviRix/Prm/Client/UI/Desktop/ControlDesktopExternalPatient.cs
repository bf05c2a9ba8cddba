/*
 * A desktop panel that lists the rows the LoadExternalPatients stored procedure returns. It
 * subscribes to the application-wide business-object notification so that any HospitalRound update
 * reloads the list, and it unsubscribes on dispose.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>
    /// The desktop's external patients: the practice's patients staying at other service sites
    /// (the stored procedure LoadExternalPatients). A stay saved anywhere in the program shows at
    /// once.
    /// </summary>
    public class ControlDesktopExternalPatient : ControlDesktopBrowser
    {
        public ControlDesktopExternalPatient(FormDesktop form)
        {
            Name = "controlDesktopExternalPatient";
            AddHandlers(form, (f, c) => new Web.External.Desktop.ExternalPatient(f, c));
            // The notification factory belongs to the application and lives longer than this
            // panel, so the handler must be removed in Dispose.
            PrmApplication.ApplicationContext.ApplicationNotificationFactory.BusinessObjectUpdated += OnBusinessObjectUpdated;
        }

        protected override object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            return context.FetchEntityList("LoadExternalPatients");
        }

        private void OnBusinessObjectUpdated(Type type, Guid uid)
        {
            // BeginInvoke needs a created window handle, so notifications that arrive before the
            // handle exists or after disposal are dropped. The updated uid is ignored and the
            // whole list is reloaded.
            if (type == typeof(HospitalRound) && IsHandleCreated && !IsDisposed)
            {
                BeginInvoke(new MethodInvoker(() => RefreshDisplay(IDesktopControl_RefreshReasons.ExplicitRefresh)));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.BusinessObjectUpdated -= OnBusinessObjectUpdated;
            }
            base.Dispose(disposing);
        }
    }
}
