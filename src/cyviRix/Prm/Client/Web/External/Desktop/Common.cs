/*
 * Opens patient-related screens and dialogs from string identifiers, each parsed with new Guid, so
 * a malformed id throws FormatException before anything opens. Most actions first post a temporary
 * status message through SetStatusText. NavigateToNote looks up an existing visit for the
 * appointment before opening the note composer. OpenEligibility refreshes any enclosing desktop
 * browser and web browser once the eligibility screen reports success.
 */
using System;
using System.Windows.Forms;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Shared.Controls;
using cyviRix.Prm.Client.UI.Desktop;
using Neo.Core;
using ChromeBrowser;
using Microsoft.Win32;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.Fullnote;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.WebBrowser;
using Neo.Framework;
using cyviRix.Prm.Client.UI.Desktop.Eligibility;
using cyviRix.Prm.Client.UI.Shared.Properties;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using cyviRix.Prm.Client.UI.Mobile.PatientInformation;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
	public class Common :
		ExternalHandler
	{
		public Common(PrmDOForm parentForm, UserControl parentControl) :
			base(parentForm, parentControl)
		{}

		public void NavigateToDemographic(string PatientUid)
		{
            SetStatusText("Opening Page Demographics");
            cyviRix.Prm.Client.UI.MainMenu.OpenPatientDemographics(this.ParentForm, new Guid(PatientUid));
		}

		public void NavigateToCheckout(string AppointmentUid)
		{
			// The checkout dialog is modal, and the using block disposes it once ShowDialog
			// returns.
			using (var form = new FormCheckout(new Guid(AppointmentUid)))
			{
				form.ShowDialog(this.ParentForm);
			}
		}

	    public void NavigateToOPS(string patientUid)
        {
            SetStatusText("Opening One Page Summary");
            cyviRix.Prm.Client.UI.MainMenu.OnePageSummary(ParentForm, new Guid(patientUid));
        }

        public void NavigateToPatientInformation(string patientUid, string appointmentUid)
        {
            SetStatusText("Opening Patient Information");
            // The status text is already set when access to demographics is denied; the method
            // then returns without opening anything.
            if(!PrmApplication.ApplicationContext.SecurityAccessControl.ValidateAllowAccess(null, "demographics"))
                return;

            // Only the patient and appointment ids carry values; the visit and account ids are
            // passed as Guid.Empty.
            var patientOptions = new OptionsDto {PatientUid = new Guid(patientUid), AppointmentUid = new Guid(appointmentUid), VisitUid = Guid.Empty, AccountUid = Guid.Empty};
            ControlMobileBrowser.Start(null, EmbeddedBrowserEngine.Internet_Explorer, "Patient Information", new object[]
            {patientOptions}, typeof(FormClose));
        }
	        
		public void NavigateToNote(string patientUid, string strAppointmentUid, string hasVisit)
		{
            //get the appointment uid for the note.
            var appointmentUid = new Guid(strAppointmentUid);
            // visitUid stays Guid.Empty unless hasVisit parses as true and a visit exists for the
            // appointment. For example, hasVisit "" or "false" sends Guid.Empty to the composer,
            // and text other than true or false makes Convert.ToBoolean throw.
            var visitUid = Guid.Empty;
            SetStatusText("Opening/Creating a Note");
            if (!string.IsNullOrEmpty(hasVisit))
            {
                if (Convert.ToBoolean(hasVisit))
                {
                    using (var objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                    {
                        var visitFactory = new VisitFactory(objectContext);
                        // Only the first visit matching the appointment is used, and the object
                        // context is disposed right after the lookup.
                        var currVisit = visitFactory.FindFirst("AppointmentUid={0}", appointmentUid);

                        if (currVisit != null)
                            visitUid = currVisit.VisitUid;
                    }
                }
            }
            cyviRix.Prm.Client.UI.MainMenu.OpenFullNoteComposer(parentForm, new Guid(patientUid), appointmentUid, visitUid);
        }

		public void NavigateToGroupNote(string appointmentUid)
		{
            SetStatusText("Opening/Creating a Group Note");
            cyviRix.Prm.Client.UI.MainMenu.OpenGroupFullNoteComposer(parentForm, new Guid(appointmentUid));

		}

		public void OpenEligibility(string accountUid)
		{
			SetStatusText("Opening/Creating Eligibility");
			using (new PrmCursor(parentForm))
			{
				// The refreshes below run only when OpenEligibility returns true, and they stay
				// inside the PrmCursor scope.
				if (cyviRix.Prm.Client.UI.MainMenu.OpenEligibility(parentForm, new Guid(accountUid)))
				{
					// Refresh the parents display if possible. This has the affect of
					// saving the user from requiring a manual refresh in order to see the
					// newly saved data.
					var parent = ControlUtility.FindParentControl<ControlDesktopBrowser>(parentControl);
					if (parent != null)
					{
						parent.RefreshDisplay(IDesktopControl_RefreshReasons.ExplicitRefresh);
					}

					// Refresh the possible view of a trusted browser.
					var trustedParent = ControlUtility.FindParentControl<PrmWebBrowser>(parentControl);
					if (trustedParent != null)
					{
						trustedParent.RefreshWebPage();
					}
				}
			}
		}

		private void SetStatusText(string sStatus)
		{
			PrmDOForm parentForm = null;
			parentForm = this.ParentForm;
			// With no ParentForm, the form is taken from the parent control, and the message is
			// dropped if that form is not a PrmDOForm.
			if (parentForm == null)
			{
				parentForm = this.ParentControl.ParentForm as PrmDOForm;
			}

			if (parentForm != null)
			{
				parentForm.SetTemporaryStatusText(sStatus);
			}
		}
        
		public string HTML
		{
			get {return "Hello World";}
		}
	}
}
