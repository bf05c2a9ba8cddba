using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.Web.External;
using cyviRix.Prm.WebBrowser;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The checkout of an appointment: a desktop window (its Start Page goes back to the desktop)
    /// whose browser shows the checkout page,
    /// served by the <see cref="Checkout"/> script handler, and by <see cref="Appointment"/> for its
    /// follow-up links. What the checkout changes (the
    /// patient's clinical summary choice, printed forms and prescriptions, the disclosure audit)
    /// is saved when the window closes.
    /// </summary>
    public class FormCheckout : Desktop.FormDesktop
    {
        /// <summary>The appointment checked out.</summary>
        internal readonly Guid _appointmentUid;

        public FormCheckout(Guid appointmentUid)
            : base(false)
        {
            _appointmentUid = appointmentUid;
            Name = "FormCheckout";
            Text = "Checkout";
            WebBrowser = new PrmWebBrowser { Name = "webBrowserCheckout", Dock = DockStyle.Fill };
            ToolStripContainer.ContentPanel.Controls.Add(WebBrowser);
            WebBrowser.AddExternalHandler(new Checkout(this, WebBrowser));
            WebBrowser.AddExternalHandler(new Appointment(this, WebBrowser));
        }

        /// <summary>The browser showing the checkout page.</summary>
        public PrmWebBrowser WebBrowser { get; private set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ObjectContext.SaveChanges();
            base.OnFormClosed(e);
        }
    }
}
