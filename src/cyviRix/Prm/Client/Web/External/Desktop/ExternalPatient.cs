using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Net;

using Neo.Core;
using Framework.Security;
using cyviRix.Framework.Exceptions;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.FNC;
using MainMenu = cyviRix.Prm.Client.UI.MainMenu;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.Client.UI.PrmGeneralForms.Edit;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
	public class ExternalPatient : ExternalDesktopHandler
	{
		/// <summary>
		/// Holds the count of HospitalRounds that were loaded
		/// </summary>
		protected int externalPatientCount;

		#region Constructors

		/// <summary>
		/// Create a ExternalPatient
		/// </summary>
        /// <param name="parentForm">The parent form that is using this</param>
        /// <param name="parentControl">The parent control that is using this. If the parent is a form, pass in the form</param>
        public ExternalPatient(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
		{
		}
		#endregion

		#region Private methods

        /// <summary>
        /// Get the HTML associated with the hosptial rounds
        /// </summary>
        /// <param name="bForPrinting">Are we getting this for printing</param>
        /// <returns>The html of the results</returns>
        private string GetHTML(bool bForPrinting)
        {
            // The browser's entity list must hold ViewHospitalRound items; any other type, or no
            // list at all, yields null and the "not loaded" text.
            IEntityObjectList<ViewHospitalRound> externalPatientList = desktopBrowser.EntityList as IEntityObjectList<ViewHospitalRound>;

            if (externalPatientList == null)
            {
                return "External Patients not loaded";
            }

            // The count is stored on each render so ExternalPatientCount reports what the last
            // call found, including zero.
            externalPatientCount = externalPatientList.Count;

            if (externalPatientCount == 0)
            {
                return "No external patients match the selected criteria";
            }

            bool odd = true;
            StringBuilder patientHtml = new StringBuilder();
            int count = 0;

            // Only the printed copy gets the heading; the on-screen list starts straight with the
            // first patient.
            if (externalPatientCount > 0 && bForPrinting)
            {
                patientHtml.Append(
                    "<H4>Found " + externalPatientCount.ToString()
                    + " External Patients</H4>"
                );
            }

            foreach (ViewHospitalRound externalPatient in externalPatientList)
            {
                // The flag flips before the first row, so row 0 gets the white background and row
                // 1 gets whitesmoke, alternating from there.
                odd = !odd;

                // Ids run "v0", "v1", ... in list order; the arrow passes this id to
                // showContextMenu so the script can find the row's table.
                string tableId = "v" + (count++).ToString();

                // Each one is its own table
                patientHtml.Append("<table id='"
                    + tableId
                    + "' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'"
                    + " onmouseover=\"EnableAlphaFilter(this);\" onmouseout=\"DisableAlphaFilter(this);\"" 
                    + (odd ? " bgcolor='whitesmoke'" : "bgcolor='white'")
                    + "><col width='15'/><col/>"
                );

                #region Row 1
                patientHtml.Append("<tr><td valign='top' colspan='2'>");

                // Date          
                if (bForPrinting)
                {
                    patientHtml.Append("<span class='std'>");
                    // The printed copy shows the full date and time, while the screen shows the
                    // short date as a link.
                    patientHtml.Append(externalPatient.AdmitDate.ToString());

                    patientHtml.Append("</span>");
                }
                else
                {
                    // The onclick passes the HospitalRoundUid as a string; EditExternalPatient
                    // parses it back with new Guid, so it must stay a valid Guid text.
                    patientHtml.Append(
                        "<a href='#' title='Click here to edit this message' onclick='cyviRix.ExternalPatient.EditExternalPatient(\"");
                    patientHtml.Append(externalPatient.HospitalRoundUid.ToString()).Append("\")'>");
                    patientHtml.Append(externalPatient.AdmitDate.ToShortDateString());
                    patientHtml.Append("</a>");
                }

                // A missing discharge date is read from the raw column, so DischargeDate is never
                // touched when it is null.
                if (externalPatient.IsDBNullValue("DischargeDate"))
                {
                    patientHtml.Append(" NOT DISCHARGED");
                }
                else
                {
                    patientHtml.Append(" ").Append(externalPatient.DischargeDate.ToShortDateString());
                }

                // Service Site
                patientHtml.Append(" ").Append(HTMLEncode(externalPatient.ServiceSiteName));

                // The arrow that opens the context menu is left off the printed copy because it
                // cannot be clicked there.
                if (!bForPrinting)
                {
                    // The arrow
                    patientHtml.Append(
                        "&#xa0;<img src='../images/moreArrow.gif' width='19' height='13' class='handCursor'" +
                        " onclick='showContextMenu(\"");
                    patientHtml.Append(externalPatient.HospitalRoundUid.ToString());
                    patientHtml.Append("\", \"");
                    patientHtml.Append(tableId);
                    patientHtml.Append("\")'");
                    patientHtml.Append("/>");
                }
                patientHtml.Append("</td></tr>");
                #endregion

                #region Row 2
                // Only odd rows repeat the whitesmoke colour here; even rows take the white set on
                // the table.
                patientHtml.Append("<tr" + (odd ? " bgcolor='whitesmoke'" : "") + "><td></td><td>");

                if (bForPrinting)
                {
                    patientHtml.Append("<span class='std'>");
                    patientHtml.Append(HTMLEncode(externalPatient.PatientName));
                    patientHtml.Append("</span>");
                }
                else
                {
                    patientHtml.Append(
                        "<a href='#' title='Click here to view this patient&#39;s demographics' onclick='cyviRix.Common.NavigateToDemographic(\"");
                    patientHtml.Append(externalPatient.PatientUid.ToString()).Append("\")'>");
                    patientHtml.Append(HTMLEncode(externalPatient.PatientName));
                    patientHtml.Append("</a>");
                }

                // Location and notes are added only when they are neither null nor empty, so blank
                // values add no stray space or line break.
                if (externalPatient.Location != null && externalPatient.Location != String.Empty)
                {
                    patientHtml.Append(" ").Append(HTMLEncode(externalPatient.Location));
                }

                // Notes
                if (externalPatient.Notes != null && externalPatient.Notes != String.Empty)
                {
                    patientHtml.Append("<br>");
                    patientHtml.Append(HTMLEncode(externalPatient.Notes));
                }
                patientHtml.Append("</td></tr>");
                #endregion

                //spacer
                patientHtml.Append("<tr height='5'><td/></tr></table>");
            }

            return patientHtml.ToString();
        }
        /// <summary>
        /// Returns null for null input, which StringBuilder.Append adds as nothing. Newlines become
        /// &lt;br/&gt; only after encoding, so the tag is not escaped.
        /// </summary>
        private string HTMLEncode(string s)
        {
            if (s == null)
            {
                return s;
            }
            // Encoding comes first so user text such as "a<b" shows as text; the <br/> added next
            // stays markup.
            return WebUtility.HtmlEncode(s).Replace("\n", "<br/>");
        }
		#endregion

		#region Public methods

        /// <summary>
        /// Open the hospital round given it's uniqueid
        /// </summary>
        /// <param name="externalPatientUid">The uniqueid of the hospital round</param>
        public void EditExternalPatient(string externalPatientUid)
        {
            // Throws FormatException if the string is not a Guid.
            this.ShowExternalPatient(new Guid(externalPatientUid));
       }

        /// <summary>
        /// Show an external patient 
        /// </summary>
        /// <param name="externalPatientUid">The external patient unique id</param>
        private void ShowExternalPatient(Guid externalPatientUid)
        {
            // An empty Guid gives the form a blank caption; any other id is opened as "Modify
            // External Patient".
            using (FormEdit formEdit = new FormEdit(
                externalPatientUid == Guid.Empty ? "" : "Modify External Patient",
                externalPatientUid, new ControlHospitalRound()))
            {
                formEdit.HelpName = "External Patient";
                formEdit.LoadDataObject(null, typeof(HospitalRound), formEdit.Guid);
                formEdit.ShowDialog();
            }
        }

        /// <summary>
        /// Show the context menu system for a returned external patient
        /// </summary>
        /// <param name="externalPatientUidString">The hospital round unique id</param>
        /// <param name="X">X position from the left of the worksheet to display context menu</param>
        /// <param name="Y">Y position from the top of the worksheet to display context menu</param>
        public void ShowContextMenu(string externalPatientUidString, int X, int Y)
        {
            // The Guid is the HospitalRoundUid sent by showContextMenu; it becomes the Tag on the
            // Discharge item and is also passed as the visit's location id.
            Guid externalPatientUid = new Guid(externalPatientUidString);

            ViewHospitalRound externalPatient = objectContext.GetObjectFromTable<ViewHospitalRound>(externalPatientUid, ObjectContext.LoadRules.Data);

            // Create a new context menu object using the most recent instance of PrmContextMenu
            PrmContextMenu menu = new PrmContextMenu(components);

            // Give it a reference to the main menu image list for load speed
            menu.ImageList = PrmApplication.ApplicationContext.MenuToolbarImageList;

            // Discharge
            PrmToolStripMenuItem menuDischarge = new PrmToolStripMenuItem("Discharge", new EventHandler(menuDischarge_Click));
            menuDischarge.Tag = externalPatientUid;

            menu.Items.AddRange(new ToolStripItem[] { menuDischarge, new ToolStripSeparator() });

            // Determine Provider
            Guid lastProviderUidFound = Guid.Empty;
            // Providers are looked up in a sibling context that is disposed right after, so these
            // reads stay out of the main object context.
            using (ObjectContext siblingContext = objectContext.CreateSiblingContext())
            {
                RelHospitalRoundProviderFactory relHospitalRoundProviderFactory = new RelHospitalRoundProviderFactory(siblingContext);
                IEntityObjectList<RelHospitalRoundProvider> providers = relHospitalRoundProviderFactory.Find("HospitalRoundUid = {0}", externalPatient.HospitalRoundUid);
                if (providers != null && providers.Count > 0)
                {
                    // The list is sorted newest first, so Last() picks the active provider with
                    // the oldest LastModifiedDate. If every provider is inactive,
                    // lastProviderUidFound stays Guid.Empty.
                    var providerOrdered = (from prov in providers where !prov.Provider.Inactive select prov).OrderByDescending(mod => mod.LastModifiedDate);
                    if (providerOrdered.Any())
                        lastProviderUidFound = providerOrdered.Last().ProviderUid;
                }
            }

            // Visit
            PatientContextMenu.AppendNewVisitMenu(menu,
                externalPatient.PatientUid, Guid.Empty/* encounterUid*/, externalPatientUid/*locationUid*/,
                lastProviderUidFound/*providerUid*/, externalPatient.ServiceSiteUid,
                new EventHandler(menuVisit_Click), new EventHandler(menuSuperbill_Click), Guid.Empty);

            // Patient menu depends on whether or not there is an encounter with a note so it is dynamic
            PatientContextMenu patientMenu = new PatientContextMenu(this.ParentForm,
                                            externalPatient.PatientUid, Guid.Empty, Guid.Empty);

            // The patient items are built per call because they depend on whether an encounter
            // with a note exists.
            patientMenu.AppendMenu(menu);

            // Messages for this patient
            PatientContextMenu.AppendPatientMessages(menu, externalPatient.PatientUid,
                new EventHandler(menuMessages_Click));

            // Show the context menu near the mouse
            menu.Show(this.ParentControl.PointToScreen(new Point(X, Y)));
        }

        /// <summary>
        /// When the user selects the superbill menu
        /// </summary>
        /// <param name="sender">The object that called to this handler</param>
        /// <param name="e">event args</param>
        protected void menuSuperbill_Click(object sender, EventArgs e)
        {
            using (new PrmCursor(this.parentControl))
            {
                // The round is found by the Uid stored in the menu item's Tag, so the item must
                // have been built by ShowContextMenu.
                IEntityObjectList<ViewHospitalRound> externalPatientList = desktopBrowser.EntityList as IEntityObjectList<ViewHospitalRound>;
                ViewHospitalRound externalPatient = 
                    (ViewHospitalRound)externalPatientList.FindObject((Guid)((PrmToolStripMenuItem)sender).Tag);

                HospitalRound hospitalRound =
                    (HospitalRound)externalPatient.Context.GetObjectFromTable("HospitalRound", externalPatient.HospitalRoundUid, null, ObjectContext.LoadRules.Data);

                // The permission check runs before the form opens; if it fails the handler returns
                // and nothing opens.
                if (!PrmApplication.ApplicationContext.SecurityAccessControl.ValidateFindTablePermssion(ParentForm, "ViewSuperbill", true, false, false))
                    return;

                // Open this form
                PrmForm.ReturnStartThreadedForm(typeof(FormSuperbill), new Object[] { hospitalRound });
            }
        }

        /// <summary>
        /// When the user selects the visit menu
        /// </summary>
        /// <param name="sender">The object that called to this handler</param>
        /// <param name="e">event args</param>
        protected void menuVisit_Click(object sender, EventArgs e)
        {
            using (new PrmCursor(this.parentForm))
            {
                PrmToolStripMenuItem menu = (PrmToolStripMenuItem)sender;

                // Turn on security checking when a selection is made and actually do the security check at the end when we're going to actually open something
                if (!PatientContextMenu.CheckMenuSecurity(this.parentForm, menu))
                    return;

                // The visit item's Tag holds the Guids in a fixed order: note type, note,
                // encounter, location, service site. The encounter id is read but not passed on.
                Guid[] values = (Guid[])menu.Tag;

                Guid noteTypeUid = values[0];

                Guid noteUid = values[1];

                Guid encounterUid = values[2];

                // location
                Guid locationUid = values[3];

                // Service site
                Guid serviceSiteUid = values[4];

                ControlNoteBase.OpenNoteProviderServiceSite(this.parentForm, noteTypeUid, noteUid, locationUid, serviceSiteUid);
            }
        }

        /// <summary>
        /// When the user selects the discharge menu
        /// </summary>
        /// <param name="sender">The object that called to this handler</param>
        /// <param name="e">event args</param>
        protected void menuDischarge_Click(object sender, EventArgs e)
        {
            using (new PrmCursor(this.parentControl))
            {

                IEntityObjectList<ViewHospitalRound> externalPatientList = desktopBrowser.EntityList as IEntityObjectList<ViewHospitalRound>;
                ViewHospitalRound externalPatient = 
                    (ViewHospitalRound)externalPatientList.FindObject((Guid)((PrmToolStripMenuItem)sender).Tag);

                HospitalRound hospitalRound = 
                    (HospitalRound)externalPatient.Context.GetObjectFromTable("HospitalRound", externalPatient.HospitalRoundUid, null, ObjectContext.LoadRules.Data);
                // Discharge always uses today's date, with the time at midnight, whatever the
                // admit date.
                hospitalRound.DischargeDate = DateTime.Today;
                hospitalRound.Context.SaveChanges();

                // Saving first and then notifying lets other views showing this round reload the
                // new discharge date.
                PrmApplication.ApplicationContext.ApplicationNotificationFactory.NotifyBusinessObjectUpdate(typeof(HospitalRound), hospitalRound.HospitalRoundUid);
            }
        }

        /// <summary>
        /// When the user selects the messages menu
        /// </summary>
        /// <param name="sender">The object that called to this handler</param>
        /// <param name="e">event args</param>
        protected void menuMessages_Click(object sender, EventArgs e)
        {
            using (new PrmCursor(this.parentControl))
            {
                PrmToolStripMenuItem menu = (PrmToolStripMenuItem)sender;

                // Turn on security checking when a selection is made and actually do the security check at the end when we're going to actually open something
                if (!PatientContextMenu.CheckMenuSecurity(this.parentForm, menu))
                    return;

                // Message items carry two Guids in their Tag: message type first, then message id.
                Guid[] values = (Guid[])menu.Tag;

                // Message type
                Guid messageTypeUid = values[0];

                // Message
                Guid messageUid = values[1];

                // Only call, task, referral and authorization types open a new message; any other
                // type is reported as an error.
                if (messageTypeUid == SystemGuid.TCMessageType)
                    MainMenu.NewCallMessage(this.parentForm, messageUid);
                else if (messageTypeUid == SystemGuid.TaskMessageType)
                    MainMenu.NewTaskMessage(this.parentForm, messageUid);
                else if (messageTypeUid == SystemGuid.PatientReferralMessageType)
                    MainMenu.NewPatientReferralMessage(this.parentForm, messageUid);
                else if (messageTypeUid == SystemGuid.AuthorizationMessageType)
                    MainMenu.NewAuthorizationMessage(this.parentForm, messageUid);
                else
                    throw new DeveloperException("The message type of " + messageTypeUid.ToString() + " was not handled");
            }
        }
		#endregion

		#region Public properties

		/// <summary>
		/// Count of external patients that were loaded
		/// </summary>
		public int ExternalPatientCount
		{
			get
			{
				return this.externalPatientCount;
			}
		}

		/// <summary>
		/// Get the html for the browser report
		/// </summary>
		public string HTML
		{
			get
			{   
				try
				{
					// If the sub task is not done, then give it another chance
					if (this.formDesktop.SettingUp)
					{
						// While the desktop is still setting up, a placeholder table is returned
						// so the list can be asked for again later.
						return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'><tr><td><b>Setting Up</b><td></tr></table>";
					}

                    return this.GetHTML(false);
				}
				catch (Exception e)
				{
					// Any failure while building the list shows the exception message in the page
					// instead of throwing to the browser.
					return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'><tr><td><b>Server Error: </b>" +
						e.Message + "</td></tr></table>";
				}
			}
		}

		/// <summary>
		/// Get the html for the browser report to be printed
		/// </summary>
		public string HTMLPrint
		{
			get
			{
                // Unlike HTML, the print path has no setup check and no catch, so its errors reach
                // the caller.
                return this.GetHTML(true);
			}
		}
		#endregion
	}
}
