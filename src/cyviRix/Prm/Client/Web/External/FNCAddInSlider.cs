/*
 * Builds the HTML for an add-in slider on an appointment-edit or visit-note window by asking a
 * server task for it. The constructor finds the owning form and the add-in's Uid from the
 * enclosing slider's DataXml. GetHTML then takes the AQN from the query string and finds the
 * appointment or visit behind the form's main control. It passes both, plus the add-in Uid, to the
 * task's "GetHtml" method through SyncTaskManagerClient. While that call runs, a handler is
 * attached so that communication failures open a retry dialog. Any exception comes back as HTML
 * instead of being thrown.
 */
using System;
using System.Windows.Forms;
using Neo.Core;
using cyviRix.Framework.Exceptions;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.FNC;
using cyviRix.Prm.Client.UI.Report;
using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.Web.Html;
using cyviRix.Prm.BusinessObject;
using cyviRix.Framework.Service;
using Neo.Core.Util;
using cyviRix.Prm.Client.UI.Scheduler;

namespace cyviRix.Prm.Client.Web.External
{
    public class FNCAddInSlider : ExternalHandler
    {
        private const string bgcolor = "#ffffff";

        private ControlFNCAddInSlider parentSlider;
        private Guid addInUid;

        public FNCAddInSlider(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // When no form is passed, the owning form is taken from the control's Tag, so the Tag
            // must hold a PrmDOForm or the cast throws.
            if (parentForm == null)
            {
                this.parentForm = (PrmDOForm)parentControl.Tag;
            }
            // The nearest ControlFNCAddInSlider ancestor, if there is one, supplies the add-in
            // identity; without it addInUid stays Guid.Empty.
            this.parentSlider = Uty.GetParentControl<ControlFNCAddInSlider>(parentControl);
            if (parentSlider != null)
            {
                // A missing "Uid" attribute yields Guid.Empty rather than an exception.
                this.addInUid = Framework.Xml.XmlUtil.GetAttributeValue<Guid>(parentSlider.DataXml, "Uid", Guid.Empty);
            }
        }

        public string GetHTML(string querystring)
        {
            // The match ignores case, and everything after "aqn=" is taken: "x=1&AQN=Foo&y=2"
            // gives "Foo&y=2", so the AQN must be the last parameter.
            int aqnPos = querystring.IndexOf("aqn=", StringComparison.OrdinalIgnoreCase);
            if (aqnPos == -1)
            {
                return "Could not locate the AQN";
            }
            string aqn = querystring.Substring(aqnPos + 4);

            try
            {
                Guid visitUid = Guid.Empty;
                Guid appointmentUid = Guid.Empty;
                Guid patientUid = Guid.Empty;
                Guid accountUid = Guid.Empty;

                Visit visit = null;
                cyviRix.Prm.BusinessObject.Appointment appointment = null;

                // Only a FormAsync whose main control is an appointment editor or an IFNCParent is
                // supported; any other window throws DeveloperException, which the outer catch
                // turns into error HTML.
                FormAsync formAs = parentForm as FormAsync;
                if (formAs != null)
                {
                    ControlAppointmentEdit appt = formAs.MainControl as ControlAppointmentEdit;
                    if (appt != null)
                    {
                        appointment = appt.Appointment;
                    }
                    else
                    {
                        Interfaces.IFNCParent fnc = formAs.MainControl as Interfaces.IFNCParent;
                        if (fnc != null)
                        {
                            visit = fnc.VisitNote.Visit;
                        }
                        else
                        {
                            throw new DeveloperException("This was not a IFNCParent or ControlAppointmentEdit window, so cannot have this type of slider");
                        }
                    }
                }
                else
                {
                    throw new DeveloperException("This was not a IFNCParent or ControlAppointmentEdit window, so cannot have this type of slider");
                }

                if ((visit != null))
                {
                    visitUid = visit.VisitUid;
                    appointmentUid = visit.AppointmentUid;
                    patientUid = visit.PatientUid;
                    accountUid = visit.AccountUid;
                }
                else if (appointment != null)
                {
                    appointmentUid = appointment.AppointmentUid;
                    patientUid = appointment.PatientUid;
                    accountUid = appointment.AccountUid;
                }

                // For a visit note whose visit has an appointment, the visit's appointment is
                // loaded so both entity slots sent to the server are filled.
                if ((appointment == null) && (visit != null) && (appointmentUid != Guid.Empty))
                {
                    appointment = visit.Appointment;
                }

                // The handler is attached just for this call and removed in finally, so repeated
                // calls do not stack handlers or leave retry dialogs tied to this instance.
                SyncTaskManagerClient.CommunicationExceptionEvent += SyncTaskManagerClient_CommunicationExceptionEvent;
                try
                {
                    // Entity order is appointment then visit; either may be null, and the add-in
                    // Uid is the single extra argument.
                    string result = (string)SyncTaskManagerClient.StartSyncTaskWithMethod(PrmApplication.RuntimeContext.Server, aqn, "GetHtml", new IEntityObject[] { appointment, visit }, new object[] { addInUid });
                    // A null result becomes an empty page rather than null.
                    return (result == null ? string.Empty : result);
                }
                finally
                {
                    SyncTaskManagerClient.CommunicationExceptionEvent -= SyncTaskManagerClient_CommunicationExceptionEvent;
                }
            }
            catch (Exception ex)
            {
                return ErrorMessage.FullExceptionAndStackHtml(ex);
            }
        }

        /// <summary>
        /// Retry prompts need a form to own the dialog, so failures while no form is known are
        /// ignored here.
        /// </summary>
        protected void SyncTaskManagerClient_CommunicationExceptionEvent(object sender, RetryEventArgs e)
        {
            if (this.parentForm != null)
            {
                ControlUtility.CommunicationRetryDialog(parentForm, e);
            }
        }
    }
}
