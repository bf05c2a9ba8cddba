using System;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The checkout of an appointment. A placeholder: the checkout issue writes the screen.</summary>
    public class FormCheckout : PrmDOForm
    {
        internal Guid _appointmentUid;

        public FormCheckout(Guid appointmentUid)
        {
            _appointmentUid = appointmentUid;
            Name = "FormCheckout";
            Text = "Checkout";
        }
    }
}
