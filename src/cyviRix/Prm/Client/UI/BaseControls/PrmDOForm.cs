using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using log4net;
using Neo.Core;
using cyviRix.Framework.NeoWrapper;
using cyviRix.Framework.Xml;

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

        /// <summary>
        /// A child context of the form's <see cref="ObjectContext"/> for an edit: it reads through
        /// the form's context and saves into it. Hand it back with <see cref="DetachChildContext"/>.
        /// </summary>
        public ObjectContext GetChildObjectContext()
        {
            return ObjectContextFactory.CreateChildContext(ObjectContext, Name);
        }

        /// <summary>
        /// Hands back a context of <see cref="GetChildObjectContext"/>; a child context holds no
        /// registration in the form's context, so there is nothing to undo.
        /// </summary>
        public void DetachChildContext(ObjectContext child)
        {
        }

        private readonly List<ObjectContext> childContexts = new List<ObjectContext>();

        /// <summary>The patient the form is about (Guid.Empty: none).</summary>
        public Guid PatientUid { get; set; }

        /// <summary>The docking layout saved for the form (see <see cref="SaveConfiguration"/>).</summary>
        public string DockingManagerConfiguration
        {
            get { return PersonalStorageLib.OpenXml("FormConfiguration.xml").GetSetting(Name, "docking"); }
        }

        /// <summary>Saves the form's layout and the layout of what is docked in it.</summary>
        public override void SaveConfiguration(string name)
        {
            base.SaveConfiguration(name);
            XmlDoc doc = PersonalStorageLib.OpenXml("FormConfiguration.xml");
            doc.SetSetting(name, "docking", ToolStripContainer.DockingManager.SaveConfiguration());
            PersonalStorageLib.SaveXml("FormConfiguration.xml", doc);
        }

        /// <summary>Sets the title: what the form shows, then what it is about.</summary>
        public void SetCaption(string title, string caption)
        {
            Text = string.IsNullOrEmpty(caption) ? title : title + " - " + caption;
        }

        /// <summary>
        /// Creates the form class named <paramref name="formName"/> (its class name, without
        /// namespace) over the business object.
        /// </summary>
        public static PrmDOForm CreateForm(string formName, PrmDataObject dataObject)
        {
            Type type = Array.Find(typeof(PrmDOForm).Assembly.GetTypes(),
                t => t.Name == formName && typeof(PrmDOForm).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
            {
                throw new TypeLoadException("The form '" + formName + "' could not be found.");
            }
            return (PrmDOForm)Activator.CreateInstance(type, dataObject);
        }

        /// <summary>Shows the text in the status strip until the next one.</summary>
        public void SetTemporaryStatusText(string text)
        {
            statusLabelText.Text = text;
        }

        /// <summary>Shows the text in the status strip.</summary>
        public void SetStatusText(string text)
        {
            statusLabelText.Text = text;
        }
    }
}
