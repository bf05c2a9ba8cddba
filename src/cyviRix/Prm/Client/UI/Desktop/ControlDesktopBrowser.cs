using System;
using System.Windows.Forms;
using cyviRix.Framework.Exceptions;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.Client.Web.External.Desktop;
using cyviRix.Prm.WebBrowser;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>
    /// A panel of the desktop's start page: a browser whose page lists the panel's rows. The panel
    /// loads the rows (<see cref="EntityList"/>) from the browser's object context, and the page
    /// script reads them through the handlers registered with the browser.
    /// </summary>
    public class ControlDesktopBrowser : PrmUserControl
    {
        private readonly PrmWebBrowser webBrowser;

        public ControlDesktopBrowser()
        {
            webBrowser = new PrmWebBrowser { Name = "webBrowser", Dock = DockStyle.Fill };
            Controls.Add(webBrowser);
        }

        /// <summary>The browser showing the panel's page.</summary>
        public PrmWebBrowser WebBrowser
        {
            get { return webBrowser; }
        }

        private object entityList;
        private FilterSearchException searchError;

        /// <summary>
        /// The rows the page lists (an IEntityObjectList of the panel's view); null while not
        /// loaded. Rows whose search failed give that <see cref="FilterSearchException"/>.
        /// </summary>
        public object EntityList
        {
            get
            {
                if (searchError != null)
                {
                    throw searchError;
                }
                return entityList;
            }
        }

        /// <summary>The column the page sorts the rows by; none when empty.</summary>
        public string SortColumn { get; set; }

        public SortDirection SortDirection { get; set; }

        /// <summary>
        /// Registers the page's handlers, and <see cref="Common"/> for its links, with the browser;
        /// the handlers work for <paramref name="form"/>.
        /// </summary>
        protected void AddHandlers(FormDesktop form, params Func<PrmDOForm, UserControl, ExternalHandler>[] handlers)
        {
            foreach (Func<PrmDOForm, UserControl, ExternalHandler> create in handlers)
            {
                webBrowser.AddExternalHandler(create(form, webBrowser));
            }
            webBrowser.AddExternalHandler(new Web.External.Desktop.Common(form, webBrowser));
        }

        /// <summary>Loads the rows again and shows them.</summary>
        public void RefreshDisplay(IDesktopControl_RefreshReasons reason)
        {
            entityList = null;
            searchError = null;
            try
            {
                entityList = LoadEntityList(webBrowser.ObjectContext, reason);
            }
            catch (FilterSearchException ex)
            {
                searchError = ex;
            }
            catch (Exception ex)
            {
                // The page tells that the rows are not loaded.
                Logging.LogException("Loading " + Name + " failed: ", ex);
            }
            webBrowser.RefreshWebPage();
        }

        /// <summary>The panel's rows, read in <paramref name="context"/>; the base panel has none.</summary>
        protected virtual object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            return null;
        }

        /// <summary>The user the desktop is for.</summary>
        protected static Guid CurrentUserUid
        {
            get { return PrmApplication.RuntimeContext == null ? Guid.Empty : PrmApplication.RuntimeContext.CurrentUserGuid; }
        }
    }
}
