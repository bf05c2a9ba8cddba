using System;
using System.Windows.Forms;
using System.ComponentModel;

using Neo.Core;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// Abstract base class that is passed to external objects for interop javascript calls from html.
    /// </summary>
    public abstract class ExternalHandler : cyviRix.Prm.WebBrowser.IExternalHandler, IDisposable, cyviRix.Prm.Client.Interfaces.IParentForm
    {
        protected PrmDOForm parentForm;
        protected UserControl parentControl;
        protected IContainer components;

        // Constructor
        public ExternalHandler(UserControl parentControl)
        {
            this.parentControl = parentControl;
            components = new Container();
        }


        // Constructor for forms
        public ExternalHandler(PrmDOForm parentForm, UserControl parentControl)
            : this(parentControl)
        {
            this.parentForm = parentForm;

            // Registration happens only for a form; a handler built for a control alone is never
            // attached to a form's disposal.
            if (parentForm != null)
            {
                //register this handler with the form so that it is disposed together with the form
                parentForm.DisposableHandler = this;
            }
        }

        #region IExternalHandler Members

        /// <summary>
        /// Represents the parent form.
        /// </summary>
        public PrmDOForm ParentForm
        {
            get { return parentForm; }
        }

        #endregion

        public virtual void Dispose()
        {
            if (parentForm != null)
            {
                // Undoes the registration made in the constructor before the references are
                // cleared, so the form does not keep a handler that is already disposed.
                parentForm.RemoveDisposableHandler = this;
            }
            // Clearing these makes ParentForm, FormBrowser, FormDesktop and Form return null after
            // disposal.
            parentForm = null;
            parentControl = null;

            if (components != null)
            {
                components.Dispose();
            }
        }
        /// <summary>
        /// Represents the object context.
        /// This is to be used instead of PrmFormBrowser.ObjectContext since you need to also take into considerations
        ///  the object context set only at the control
        /// </summary>
        protected ObjectContext objectContext
        {
            get
            {
                // A browser control's own context takes priority over the form's, even when a form
                // is set.
                if (this.ParentControl is cyviRix.Prm.WebBrowser.PrmWebBrowser)
                {
                    //always use control browser object context
                    return ((cyviRix.Prm.WebBrowser.PrmWebBrowser)this.ParentControl).ObjectContext;
                }

                // Throws NullReferenceException when there is neither a browser control nor a
                // parent form.
                return ParentForm.ObjectContext;
            }

            set
            {
                if (this.ParentControl is cyviRix.Prm.WebBrowser.PrmWebBrowser)
                {
                    //always use control browser object context
                    (((cyviRix.Prm.WebBrowser.PrmWebBrowser)this.ParentControl).ObjectContext) = value;
                }
                else
                {
                    // Only a browser control's context can be replaced; the form's context is
                    // read-only from here.
                    throw new System.Exception("Cannot set the objectContext property!");
                }
            }
        }

        /// <summary>
        /// Represents the parent control.
        /// </summary>
        public UserControl ParentControl
        {
            get { return parentControl; }
        }

        /// <summary>
        /// Represents the FormBrowser
        /// </summary>
        public cyviRix.Prm.Client.UI.PrmFormBrowser FormBrowser
        {
            get
            {
                if (parentForm is cyviRix.Prm.Client.UI.PrmFormBrowser)
                    return (cyviRix.Prm.Client.UI.PrmFormBrowser)parentForm;

                return null;
            }
        }

        /// <summary>
        /// Represents the FormDesktop
        /// </summary>
        public cyviRix.Prm.Client.UI.Desktop.FormDesktop FormDesktop
        {
            get
            {
                if (parentForm is cyviRix.Prm.Client.UI.Desktop.FormDesktop)
                    return (cyviRix.Prm.Client.UI.Desktop.FormDesktop)parentForm;

                return null;
            }
        }

        #region IParentForm Members

        public Form Form
        {
            get { return this.parentForm; }
        }

        #endregion

    }
}
