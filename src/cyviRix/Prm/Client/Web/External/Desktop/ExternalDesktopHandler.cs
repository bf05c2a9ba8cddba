/*
 * Base for script handlers that must live inside a ControlDesktopBrowser. The constructor finds
 * that ancestor and keeps the parent form as a FormDesktop in protected fields for subclasses to
 * use. Construction throws ApplicationException when there is no such ancestor, or when a non-null
 * form is not a FormDesktop.
 */
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using System.Windows.Forms;
using System;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
    public class ExternalDesktopHandler : ExternalHandler
    {
        protected ControlDesktopBrowser desktopBrowser;
        protected FormDesktop formDesktop;

        public ExternalDesktopHandler(PrmDOForm parentForm, UserControl parentControl) :
            base(parentForm, parentControl)
        {
            desktopBrowser = ControlUtility.FindParentControl<ControlDesktopBrowser>(parentControl);

            if (desktopBrowser == null)
            {
                throw new ApplicationException(
                    "The browser must be parented on a ControlDesktopBrowser, it is parented on " + parentControl.Parent.GetType().Name);
            }

            formDesktop = parentForm as FormDesktop;
            // A null parentForm is accepted and leaves formDesktop null, so subclasses must check
            // it before use.
            if (parentForm != null && formDesktop == null)
            {
                throw new ApplicationException(
                    "The browser must be parented on a ControlDesktopBrowser, it is parented on " + (parentForm == null ? "no form" : parentForm.GetType().Name));
            }
        }
    }
}
