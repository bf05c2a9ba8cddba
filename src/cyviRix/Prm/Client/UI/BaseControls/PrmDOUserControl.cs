using System;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// A user control that edits data in an object context of its own, knows whether it holds
    /// unsaved changes, and saves them.
    /// </summary>
    public class PrmDOUserControl : PrmUserControl, IPrmControl
    {
        private bool modified;

        private ObjectContext objectContext;

        public event EventHandler ModifiedChanged;

        /// <summary>The context the control edits in; created on first use, disposed with the control.</summary>
        public ObjectContext ObjectContext
        {
            get { return objectContext ?? (objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext()); }
            set { objectContext = value; }
        }

        /// <summary>True while the control holds changes not yet saved; a change raises ModifiedChanged.</summary>
        public bool Modified
        {
            get { return modified; }
            set
            {
                if (modified != value)
                {
                    modified = value;
                    ModifiedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Saves the changes; with <paramref name="refresh"/> the control shows the saved data
        /// again. A failed save is shown to the user and returns false, the changes kept.
        /// </summary>
        public virtual bool SaveData(bool refresh)
        {
            try
            {
                ObjectContext.SaveChanges();
            }
            catch (Exception ex)
            {
                Logging.LogException("Saving " + Name + " failed: ", ex);
                ExceptionUI.DisplayException(ex);
                return false;
            }
            Modified = false;
            if (refresh)
            {
                RefreshData();
            }
            return true;
        }

        /// <summary>Shows the data again after a save; the base control shows nothing.</summary>
        protected virtual void RefreshData()
        {
        }

        /// <summary>Shows the object to edit (one of this control's context); the base control shows nothing.</summary>
        public virtual void LoadDataObject(EntityObject dataObject)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && objectContext != null)
            {
                objectContext.Dispose();
                objectContext = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>The business object the control edits, once given with <see cref="InitDOControl"/>.</summary>
        public IPrmDataObject DataObject { get; private set; }

        /// <summary>Gives the control the business object to edit.</summary>
        public virtual void InitDOControl(IPrmDataObject dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// Creates the control class named <paramref name="controlName"/> (its class name, without
        /// namespace) and gives it <paramref name="dataObject"/> to edit, when one is given.
        /// </summary>
        public static PrmDOUserControl CreateControl(string controlName, EntityObject dataObject = null)
        {
            System.Type type = System.Array.Find(typeof(PrmDOUserControl).Assembly.GetTypes(),
                t => t.Name == controlName && typeof(PrmDOUserControl).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
            {
                throw new System.TypeLoadException("The control '" + controlName + "' could not be found.");
            }
            var control = (PrmDOUserControl)System.Activator.CreateInstance(type);
            if (dataObject != null)
            {
                control.InitDOControl(new PrmDataObject(dataObject));
            }
            return control;
        }
    }
}
