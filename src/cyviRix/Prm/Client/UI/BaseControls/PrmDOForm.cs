using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using log4net;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// A client form with a status strip (status text, user, database and the place for more
    /// indicators) and the services its data work needs.
    /// </summary>
    public class PrmDOForm : PrmForm
    {
        protected static readonly ILog log = Logging.MyLogger;

        protected IReadXmlFindAttributesService _readXmlFindAttributesService;
        private ObjectContext objectContext;
        private readonly List<IDisposable> disposableHandlers = new List<IDisposable>();
        private readonly List<ObjectContext> childContexts = new List<ObjectContext>();

        public PrmDOForm()
        {
            statusStrip.Items.Add(new ToolStripStatusLabel { Name = "statusLabelUser" });
            statusStrip.Items.Add(new ToolStripStatusLabel { Name = "statusLabelDatabase" });
            _readXmlFindAttributesService = PrmApplication.ApplicationContext.DependencyService?.GetInstance<IReadXmlFindAttributesService>();
        }

        /// <summary>The form's object context on the session's database; created on first use, disposed with the form.</summary>
        public ObjectContext ObjectContext
        {
            get { return objectContext ?? (objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext()); }
        }

        /// <summary>Registers a handler (e.g. a script handler) to be disposed together with the form.</summary>
        public IDisposable DisposableHandler
        {
            set { disposableHandlers.Add(value); }
        }

        /// <summary>Takes back a registration of <see cref="DisposableHandler"/>; an unregistered handler is ignored.</summary>
        public IDisposable RemoveDisposableHandler
        {
            set { disposableHandlers.Remove(value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A copy, because each handler takes back its own registration while it is disposed.
                foreach (IDisposable handler in disposableHandlers.ToArray())
                {
                    handler.Dispose();
                }
                childContexts.ForEach(c => c.Dispose());
                objectContext?.Dispose();
                objectContext = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>Shows the text in the status strip unless a message is already there.</summary>
        protected void SetStatusTextIfBlank(string text)
        {
            if (string.IsNullOrEmpty(statusLabelText.Text))
            {
                statusLabelText.Text = text;
            }
        }

        protected virtual void OnThreadException(object sender, ThreadExceptionEventArgs t)
        {
            OnException(t.Exception);
        }

        protected virtual void OnException(Exception e)
        {
            Logging.LogException(log, "Exception in " + Name + ": ", e);
        }

        /// <summary>The patient the form shows (Guid.Empty: none).</summary>
        public Guid PatientUid { get; set; }

        /// <summary>Shows the text in the status strip.</summary>
        public void SetStatusText(string text)
        {
            statusLabelText.Text = text;
        }

        /// <summary>A context on the form's: its SaveChanges saves into the form's context. Disposed with the form unless detached.</summary>
        public ObjectContext GetChildObjectContext()
        {
            ObjectContext child = cyviRix.Framework.NeoWrapper.ObjectContextFactory.CreateChildContext(ObjectContext, Name);
            childContexts.Add(child);
            return child;
        }

        /// <summary>Takes the child context off the form; its owner disposes it.</summary>
        public void DetachChildContext(ObjectContext child)
        {
            childContexts.Remove(child);
        }
    }
}
