using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.WebBrowser;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler
{
    /// <summary>
    /// A slider of the schedule: its page lists the slider's rows, shown again on a timer and when a
    /// business object of the slider's type changes.
    /// </summary>
    public abstract class ControlSchedulerSlider : UserControl
    {
        private readonly Timer refreshTimer = new Timer();
        private readonly Type updatedType;

        /// <summary>
        /// The slider, from the user's setting <paramref name="pageState"/>, refreshed every
        /// <paramref name="refreshInterval"/> ms and on updates of <paramref name="updatedType"/>;
        /// its rows are in the order of <paramref name="sortColumn"/>.
        /// </summary>
        protected ControlSchedulerSlider(string pageState, int refreshInterval, Type updatedType, string sortColumn)
        {
            Data = pageState;
            this.updatedType = updatedType;
            SortOrderings = new[] { new PropertyComparer(sortColumn, SortDirection.Ascending) };
            WebBrowser = new PrmWebBrowser { Name = "WebBrowser", Dock = DockStyle.Fill };
            Controls.Add(WebBrowser);
            PrmApplication.ApplicationContext.ApplicationNotificationFactory.SubscribeBusinessObjectUpdated(updatedType, Updated);
            refreshTimer.Interval = refreshInterval;
            refreshTimer.Tick += (s, e) => RefreshDisplay(IDesktopControl_RefreshReasons.Timer);
        }

        /// <summary>The browser showing the slider's page.</summary>
        public PrmWebBrowser WebBrowser { get; private set; }

        /// <summary>The order of the rows.</summary>
        public PropertyComparer[] SortOrderings { get; set; }

        /// <summary>The slider's state as it was given.</summary>
        public string Data { get; private set; }

        /// <summary>When the rows were last shown.</summary>
        public DateTime LastRefresh { get; private set; }

        /// <summary>Shows the rows again (reloads the page) and keeps the timer going.</summary>
        public void RefreshDisplay(IDesktopControl_RefreshReasons reason)
        {
            LastRefresh = DateTime.Now;
            if (WebBrowser.axWebBrowser.Url != null && WebBrowser.axWebBrowser.Url.IsFile)
            {
                WebBrowser.axWebBrowser.Navigate(WebBrowser.axWebBrowser.Url.LocalPath);
            }
            refreshTimer.Start();
        }

        /// <summary>True when the update of the object <paramref name="uid"/> changes the rows shown.</summary>
        protected virtual bool Shows(Guid uid)
        {
            return true;
        }

        private void Updated(Type businessObject, Guid uid, params object[] parms)
        {
            if (Shows(uid))
            {
                RefreshDisplay(IDesktopControl_RefreshReasons.Update);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                refreshTimer.Dispose();
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.UnSubscribeBusinessObjectUpdated(updatedType, this);
            }
            base.Dispose(disposing);
        }
    }
}
