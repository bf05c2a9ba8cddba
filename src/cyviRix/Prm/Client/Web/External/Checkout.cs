/*
 * Backs a checkout screen by loading one appointment with its account and visits, and turning that
 * data into HTML fragments and printout choices for a hosted page. The constructor loads data
 * first and then builds the printout set, because every printout is initialised against the loaded
 * appointment. The page calls back into the public methods to render instructions, follow-ups and
 * referrals, to run printing and to record the patient-plan choice. Printing goes through the
 * IPrintoutContext members, which keep one printer choice for the length of a batch. An account
 * edit sets a flag, and the next data load then refreshes the cached financial tables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;
using Neo.Core;
using Neo.Framework;
using Neo.Framework.Exceptions;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.MainInterface;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.Report;
using cyviRix.Prm.Client.UI.MasterControlList;
using cyviRix.Prm.Client.UI.Scheduler;
using cyviRix.Prm.Client.UI.Search;
using cyviRix.Prm.Client.UI.EventBlock;
using cyviRix.Prm.Client.UI.Utility;
using cyviRix.Prm.Client.UI.LetterMail;
using cyviRix.Prm.Client.UI.LetterMail.ListBoxParameters;
using cyviRix.Prm.Client.UI.CommunicationCenter;
using System.Drawing.Printing;
using cyviRix.Framework.RTF;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.UI.PaymentEntry;
using cyviRix.Prm.Client.UI.Advertisements;
using cyviRix.Prm.Client.UI.Documents;
using cyviRix.Prm.Client.UI.SendToCollection;
using cyviRix.Prm.Client.UtilityLibrary;


namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// Page handler for checkout: its public methods and string properties are what the page script
    /// reads and calls, and it also acts as the shared print context for every printout it holds.
    /// </summary>
    public class Checkout : ExternalHandler, IPrintoutContext
    {
        #region members

        /// <summary>
        /// Loaded by LoadData from the appointment uid that the parent form carries; nearly every
        /// HTML builder and property reads it without a null check.
        /// </summary>
        private cyviRix.Prm.BusinessObject.Appointment _appointment;
        private Account _account;
        private AccountResponsibleParty _accountResponsibleParty;
        private Dictionary<string, IPrintout> printouts;
        private PrmDOForm _parentForm;
        /// <summary>
        /// Set only by EditAppointmentAccount; while true, the next LoadData drops and refetches
        /// the deposit and ledger tables before it looks up the appointment.
        /// </summary>
        private bool _fullRefreshNeeded;
        /// <summary>
        /// Written as a side effect of reading ChargeEstimate, and read by ShowChargeEstimate.
        /// </summary>
        private string _chargeEstimateXml;
        private bool doPrintPreview;
        /// <summary>
        /// Printer picked on the first PrintHTML call of a batch and reused until FinishBatch
        /// clears it.
        /// </summary>
        private PrinterSettings printerSettings;

        #endregion

        #region ctor

        /// <summary>
        /// The order matters here: loadPrintouts walks _appointment.VisitAppointment, and
        /// VisitReceiptPrintout.Init copies PatientAppointment, so LoadData has to run first.
        /// </summary>
        public Checkout(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            _parentForm = parentForm;
            this.LoadData();
            this.loadPrintouts();
        }
        /// <summary>
        /// The parent form reference is released before the base disposes.
        /// </summary>
        public override void Dispose()
        {
            _parentForm = null;
            base.Dispose();
        }
        #endregion

        #region toolbar
        /// <summary>
        /// Builds the checkout toolbar with the start page, schedule, message center and one-page
        /// summary buttons, then docks it at the top of the desktop; the layout is suspended around
        /// this so it is laid out only once.
        /// </summary>
        private void GenerateToolBar()
        {
            FormDesktop.SuspendLayout();
            PrmToolStrip toolStrip = new PrmToolStrip();

            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { 
                ApplicationToolStrip.StartPageButton(true),
                ApplicationToolStrip.ScheduleButton(true),
                ApplicationToolStrip.MessageCenterButton(true),
                ApplicationToolStrip.OnePageSummaryButton(true, new EventHandler(this.buttonOnePageSummary_Click))
            });
            FormDesktop.ToolStripContainer.DockingManager.AddControlWithState(toolStrip, State.DockTop, "Desktop");
            FormDesktop.ResumeLayout();
        }
        /// <summary>
        /// Opens the one-page summary for the appointment's patient.
        /// </summary>
        private void buttonOnePageSummary_Click(object sender, EventArgs e)
        {
            UI.MainMenu.OnePageSummary(parentForm, _appointment.Patient.PersonUid);
        }
        #endregion

        #region url querystring
        /// <summary>
        /// Parses the URL's query string and returns the value of the named parameter.
        /// </summary>
        public string GetQueryStringValue(string sURL, string sQueryString)
        {
            cyviRix.Prm.WebBrowser.URLQueryString oURLQueryString = new cyviRix.Prm.WebBrowser.URLQueryString(sURL);
            return (oURLQueryString.Parameters[sQueryString]);
        }
        #endregion

        #region data
        /// <summary>
        /// Precondition: the parent form must be a FormCheckout, because the appointment uid is
        /// read from it through a cast. The account and its aggregate views are reloaded from their
        /// tables on every call, so the balances reflect the current cached rows.
        /// </summary>
        public void LoadData()
        {
            AppointmentFactory af = new AppointmentFactory(_parentForm.ObjectContext);

            Guid gID = ((FormCheckout)this._parentForm)._appointmentUid;

            // When an edit has been made, the cached deposit and ledger tables are cleared and the
            // "LoadCheckout" query is run again, so the FindObject below sees freshly fetched data
            // instead of stale rows.
            if (_fullRefreshNeeded)
            {
                objectContext.RemoveTable("Deposit", false);
                objectContext.RemoveTable("AR_LedgerDetail", false);
                objectContext.RemoveTable("AR_Ledger", false);
                af.FetchEntityList("LoadCheckout", new object[] { "@guid", gID });
                _fullRefreshNeeded = false;
            }
            this._appointment = af.FindObject(gID);
            if (_appointment != null)
            {
                // The account is keyed by the appointment's AccountUid; if it is missing, the
                // account stays null and the balance properties fall back to their default text.
                this._account = (Account)_parentForm.ObjectContext.ReloadObjectFromTable("Account", new object[] { _appointment.AccountUid });
                if (this._account != null)
                {
                    AR_ViewAccountAggregate acc = (AR_ViewAccountAggregate)_parentForm.ObjectContext.ReloadObjectFromTable("AR_ViewAccountAggregate", new object[] { _appointment.AccountUid });
                    AR_ViewPatientAggregate pat = (AR_ViewPatientAggregate)_parentForm.ObjectContext.ReloadObjectFromTable("AR_ViewPatientAggregate", new object[] { _account.PersonUid });
                    _accountResponsibleParty = _account.AccountResponsibleParty;
                }
            }
        }
        #endregion

        #region Read Only HTML

        /// <summary>
        /// For each visit in date order, takes the EduFormComment of the first comment by
        /// DisplayOrder, converts it from RTF to HTML and appends an image that the RtfInk page
        /// renders for the same field. A visit whose text comes out empty adds nothing. If no visit
        /// adds text, the result is an empty string rather than an empty span, so the page can hide
        /// the section.
        /// </summary>
        public string SpecificInstructionHTML()
        {
            bool bRequestedVisitFound = false;
            if (this._appointment.VisitAppointment.Count > 0)
            {
                StringBuilder sbSpec = new StringBuilder("<span id='spanSpecificInstruction'>");
                IEntityObjectList<Visit> visits = this._appointment.VisitAppointment.GetSortedList("VisitDate", SortDirection.Ascending);
                foreach (Visit v in visits)
                {
                    string input = "";
                    // The Find keeps only comments that have the field set; IsStringEmpty below
                    // also drops blank values.
                    IEntityObjectList<VisitComment> olVC = v.VisitCommentVisit.Find("EduFormComment != {0}", null);
                    if (null != olVC && olVC.Count > 0)
                    {
                        olVC.Sort("DisplayOrder", SortDirection.Ascending);
                        if (!Uty.IsStringEmpty(olVC[0].EduFormComment))
                        {
                            input = RTF.Rtf2html(olVC[0].EduFormComment);
                            if (input != "")
                            {
                                input += "<br/><image src='..\\Prm.Client\\cyviRix.Prm.Client.Web.PageHandlers.RtfInk.aspx?Uid=" + olVC[0].VisitCommentUid.ToString() + "&Type=vc&Name=EduFormComment'/>";
                            }
                        }
                    }

                    if (input != "")
                    {
                        bRequestedVisitFound = true;
                        // A visit name label is added only when the appointment has more than one
                        // visit, so that the blocks can be told apart.
                        if (visits.Count > 1) { sbSpec.Append("<span class='std small2'>[" + v.VisitName + "]</span><br/>"); }
                        sbSpec.Append(input);
                        sbSpec.Append("<br/>");
                    }
                }
                sbSpec.Append("</span>");
                if (bRequestedVisitFound) { return sbSpec.ToString(); }
                return "";
            }
            return "";
        }
        /// <summary>
        /// Works the same way as SpecificInstructionHTML, but reads the PatientInstruction field
        /// and wraps the result in the spanCommentRecommendation span.
        /// </summary>
        public string CommentRecommendationHTML()
        {
            bool bRequestedVisitFound = false;
            if (this._appointment.VisitAppointment.Count > 0)
            {
                StringBuilder sb = new StringBuilder("<span id='spanCommentRecommendation'>");
                IEntityObjectList<Visit> visits = this._appointment.VisitAppointment.GetSortedList("VisitDate", SortDirection.Ascending);
                foreach (Visit v in visits)
                {
                    IEntityObjectList<VisitComment> olVC = v.VisitCommentVisit.Find("PatientInstruction != {0}", null);
                    if (null != olVC && olVC.Count > 0)
                    {
                        olVC.Sort("DisplayOrder", SortDirection.Ascending);
                        string input = "";
                        if (!Uty.IsStringEmpty(olVC[0].PatientInstruction))
                        {
                            input = RTF.Rtf2html(olVC[0].PatientInstruction);
                            if (input != "")
                            {
                                input += "<br/><image src='..\\Prm.Client\\cyviRix.Prm.Client.Web.PageHandlers.RtfInk.aspx?Uid=" + olVC[0].VisitCommentUid.ToString() + "&Type=vc&Name=PatientInstruction'/>";
                            }
                        }
                        if (input != "")
                        {
                            bRequestedVisitFound = true;
                            if (visits.Count > 1) { sb.Append("<span class='std small2'>[" + v.VisitName + "]</span><br/>"); }
                            sb.Append(input);
                            sb.Append("<br/>");
                        }
                    }
                }
                sb.Append("</span>");
                if (bRequestedVisitFound) { return sb.ToString(); }
                return "";
            }
            return "";
        }
        /// <summary>
        /// Builds the visit plan span. For each visit in date order it emits one line per recall,
        /// and then that visit's first plan note by DisplayOrder. Unlike the other builders, it
        /// always returns the span, even when the span is empty.
        /// </summary>
        public string FollowUpHTML()
        {
            String sVisitPlanHTML = "<span id='spanVisitPlan'>";
            if (this._appointment.VisitAppointment.Count > 0)
            {
                IEntityObjectList<Visit> visits = this._appointment.VisitAppointment.GetSortedList("VisitDate", SortDirection.Ascending);
                foreach (Visit vst in visits)
                {
                    foreach (cyviRix.Prm.BusinessObject.NonEntityObjects.Recalls.RecallForAppointment recall in vst.GetRecallsForAppointment())
                    {
                        StringBuilder sb = new StringBuilder();

                        // A recall with no booked appointment becomes an addAppointment link, but
                        // only if it has a return date, PRN or symptom text. With no number and no
                        // period the call defaults to 2 weeks, for example
                        // addAppointment("calendar", "patient", 2, "weeks", "visit", null), and
                        // null is passed when there is no recall uid.
                        if (!recall.AppointmentUid.HasValue)
                        {
                            if (!string.IsNullOrWhiteSpace(recall.ReturnDateDisplayText) || !string.IsNullOrWhiteSpace(recall.PrnText) || !string.IsNullOrWhiteSpace(recall.SymptomText))
                            {
                                sb.Append("Schedule return appointment for <a href='#' onclick='addAppointment(\"");
                                sb.Append(this._appointment.CalendarUid.ToString());
                                sb.Append("\", \"");
                                sb.Append(this._appointment.PatientUid.ToString());
                                sb.Append("\", ");
                                sb.Append(recall.ReturnDateNumber ?? 2);
                                sb.Append(", \"");
                                sb.Append(recall.ReturnDatePeriod ?? "weeks");
                                sb.Append("\", \"");
                                sb.Append(vst.VisitUid.ToString());
                                sb.Append("\", ");
                                sb.Append(recall.PatientRecallUid.HasValue ? "\"" + recall.PatientRecallUid.Value.ToString() + "\"" : "null");
                                sb.Append(")' title='Click here to schedule this appointment'>");
                                // The link text is the return date text, or "no timeframe
                                // specified", followed by any PRN and symptom text, each set off
                                // by a space.
                                if (!string.IsNullOrWhiteSpace(recall.ReturnDateDisplayText))
                                {
                                    sb.Append(recall.ReturnDateDisplayText);
                                }
                                else
                                {
                                    sb.Append("no timeframe specified");
                                }
                                if (!string.IsNullOrWhiteSpace(recall.PrnText))
                                {
                                    sb.Append(" " + recall.PrnText);
                                }
                                if (!string.IsNullOrWhiteSpace(recall.SymptomText))
                                {
                                    sb.Append(" " + recall.SymptomText);
                                }
                                sb.Append("</a>.");
                            }                            
                        }
                        else
                        {
                            // A recall that already has an appointment links to editAppointment,
                            // and shows the start time in the general short date and time format
                            // ("g") of the current culture.
                            sb.Append("Follow up appointment scheduled for <a href='#' onclick='editAppointment(\"");
                            sb.Append(recall.AppointmentUid.ToString());
                            sb.Append("\")' title='Click here to view this appointment'>");
                            sb.Append(recall.AppointmentStartDateTime.Value.ToString("g"));
                            sb.Append("</a>.");
                        }
                        if (!string.IsNullOrWhiteSpace(recall.Notes))
                        {
                            // Notes are shown as the diagnosis only for a recall that is not tied
                            // to a visit comment.
                            if (!recall.VisitCommentUid.HasValue)
                            {
                                sb.Append("<br/><b>Diagnosis:</b> " + recall.Notes + "<br/>");
                            }
                        }

                        sVisitPlanHTML += sb.ToString();
                    }

                    IEntityObjectList<VisitComment> olVC = vst.VisitCommentVisit.Find("PlanComment != {0}", null);
                    if (null != olVC && olVC.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        olVC.Sort("DisplayOrder", SortDirection.Ascending);
                        sb.Append("<br/><b>Notes:</b> " + RTF.Rtf2html(olVC[0].PlanComment) + "<br/>");
                        sb.Append("<image src='..\\Prm.Client\\cyviRix.Prm.Client.Web.PageHandlers.RtfInk.aspx?Uid=" + olVC[0].VisitCommentUid + "&Type=vc&Name=PlanComment'/>");
                        // Only the notes block gets the visit name prefix, inserted at the front
                        // of the block, and only when there are several visits; the recall lines
                        // above carry no label.
                        if (visits.Count > 1)
                        {
                            sb.Insert(0, "<span class='std small2'>[" + vst.VisitName + "]</span><br/>");
                        }
                        sVisitPlanHTML += sb.ToString();
                    }
                }
            }
            return sVisitPlanHTML + "</span>";
        }
        #endregion

        #region Events
        /// <summary>
        /// Clicks the start page menu entry, matched by the Name of a freshly built start page
        /// button.
        /// </summary>
        public void NavigateToDesktop()
        {
            FormDesktop.MainMenu.ClickMenu(ApplicationToolStrip.StartPageButton(false).Name);
        }

        /// <summary>
        /// Opens the appointment editor and then marks the data stale, so that the next LoadData
        /// refetches the deposits and ledgers; it returns true whatever the editor outcome.
        /// </summary>
        public bool EditAppointmentAccount()
        {
            ControlAppointmentEdit.ModifyAppointment(
                    this.parentForm,
                    _appointment.AppointmentUid,
                    true,
                    true
                  );
            _fullRefreshNeeded = true;
            return true;
        }

        #endregion

        #region Referrals
        /// <summary>
        /// Lists the referral providers for the first visit in VisitAppointment, in the order the
        /// "LoadReferralsSortedForOPS" query returns them, followed by every provider whose type is
        /// "Medical Services Provider". The default "No referrals made." table is returned when
        /// there are no visits or both lists are empty.
        /// </summary>
        public string GetReferrals()
        {
            string ret = "<table id='tbRefer'><tr><td><span class='std'>No referrals made.</span></td></tr></table>";
            if (this._appointment.VisitAppointment.Count > 0)
            {
                Guid gVisID = this._appointment.VisitAppointment[0].VisitUid;

                // get the providers
                ProviderFactory pf = new ProviderFactory(_parentForm.ObjectContext);
                IEntityObjectList<Provider> olRefProv = pf.FetchEntityList(
                    "LoadReferralsSortedForOPS",
                    new object[] { "@guid", gVisID });

                // get medical services providers
                ViewFindProviderAndMedicalServicesProviderFactory vpf = new ViewFindProviderAndMedicalServicesProviderFactory(_parentForm.ObjectContext);
                // This lookup does not depend on the visit; it matches on the provider type alone.
                IEntityObjectList<ViewFindProviderAndMedicalServicesProvider> olMedicalServices = vpf
                    .Find("ProviderType = {0}", new object[] { "Medical Services Provider" });

                if (olRefProv.Count == 0 && olMedicalServices.Count == 0)
                {
                    return ret;
                }
                // A fixed layout with five columns: a 7 px spacer, then name (130), specialty
                // (170), first phone (90) and second phone, which takes the rest of the width.
                StringBuilder sb = new StringBuilder("<table id='tbRefer' width='98%' style='table-layout: fixed'><col width='7'/><col width='130'/><col width='170'/><col width='90'/><col/>");
                foreach (Provider p in olRefProv)
                {
                    sb.Append("<tr valign='top' class='std'>");
                    sb.Append("<td/>");

                    // name
                    sb.Append("<td>");
                    sb.Append(p.Person.FullName);
                    sb.Append("</td>");

                    // specialty
                    sb.Append("<td>");
                    if (p.Specialty != null) { sb.Append(p.Specialty.Name); }
                    sb.Append("</td>");

                    // phone 1
                    sb.Append("<td>");
                    // Each phone cell stays empty unless the site, the phone and its number are
                    // all present.
                    if (p.DefaultServiceSite != null && p.DefaultServiceSite.Phone1 != null && p.DefaultServiceSite.Phone1.PhoneNumber != null)
                    {
                        sb.Append(p.DefaultServiceSite.Phone1.PhoneNumber);
                    }
                    sb.Append("</td>");

                    // phone 2
                    sb.Append("<td>");
                    if (p.DefaultServiceSite != null && p.DefaultServiceSite.Phone2 != null && p.DefaultServiceSite.Phone2.PhoneNumber != null)
                    {
                        sb.Append(p.DefaultServiceSite.Phone2.PhoneNumber);
                    }
                    sb.Append("</td>");
                    sb.Append("</tr>");
                }
                foreach (ViewFindProviderAndMedicalServicesProvider p in olMedicalServices)
                {
                    sb.Append("<tr valign='top' class='std'>");
                    sb.Append("<td/>");

                    // name
                    sb.Append("<td colspan='3'>");
                    sb.Append("Medical Services Provider: ");
                    sb.Append(p.Name);
                    sb.Append("</td></tr>");
                }
                sb.Append("</table>");
                return sb.ToString();
            }
            return ret;
        }
        #endregion

        #region Printout

        /// <summary>
        /// Looks up a printout by its Identifier; a missing key throws KeyNotFoundException from
        /// the dictionary.
        /// </summary>
        public IPrintout GetPrintout(string Identifier)
        {
            return printouts[Identifier];
        }

        /// <summary>
        /// Opens document generation for the patient, passing the first visit's uid, or Guid.Empty
        /// when the appointment has no visits.
        /// </summary>
        public void GenerateDocuments()
        {
            Guid gVisitUid = Guid.Empty;
            if (this._appointment.VisitAppointment.Count > 0)
            {
                gVisitUid = this._appointment.VisitAppointment[0].VisitUid;
            }
            UI.MainMenu.GenerateDocument(parentForm, _appointment.Patient.PersonUid, gVisitUid);
        }

        /// <summary>
        /// Emits one table row per printable printout, holding its own HTML and tagged with its
        /// Identifier in the name attribute; when none can be printed, a single "No printout
        /// found!" row is returned instead.
        /// </summary>
        public string CreatePrintFormsUserInterface()
        {
            StringBuilder sb = new StringBuilder();
            foreach (IPrintout i in printouts.Values)
            {
                if (i.IsPrintable)
                {
                    sb.Append("<tr><td id='IPrintout' name='");
                    sb.Append(i.Identifier);
                    sb.Append("'>");
                    sb.Append(i.HtmlInterface());
                    sb.Append("</td></tr>");
                }
            }
            if (sb.Length == 0)
            {
                sb.Append("<tr class='std'><td>No printout found!</td></tr>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// sPrintouts is a comma-separated list of identifiers, for example
        /// "VisitReceiptPrintout,SuperbillPrintout"; each matching printout prints with the same
        /// page HTML. FinishBatch then clears the chosen printer, so the next batch asks for one
        /// again.
        /// </summary>
        public void PrintPrintouts(string sPrintouts, string sHTML)
        {
            string[] arPrintouts = sPrintouts.Split(',');
            object obj;
            foreach (string s in arPrintouts)
            {
                obj = Printouts[s];
                if (obj != null && obj is IPrintout)
                {
                    ((IPrintout)obj).Print(sHTML);
                }
            }
            this.FinishBatch();
        }

        /// <summary>
        /// sElementID has the form action__uid, for example "rbDeclinePatientPlan__&lt;visit
        /// guid&gt;". The uid part must parse as a Guid, or the constructor throws FormatException.
        /// It is then used as the printout key, so only a VisitPrintouts whose Identifier is that
        /// text is updated. The action is matched without regard to case.
        /// </summary>
        public void PatienPlanClick(string sElementID, string sCheckedFlag)
        {
            string sCommand = string.Empty;
            int i = sElementID.IndexOf("__");
            if (i != -1)
            {
                string sAction = sElementID.Substring(0, i);
                string sUid = sElementID.Substring(i + 2);
                Guid gUid = new Guid(sUid);
                object obj = Printouts[sUid];
                if (obj != null && obj is VisitPrintouts)
                {
                    if (string.Compare(sAction, "rbPrintPatientPlan", true) == 0)
                    {
                        ((VisitPrintouts)obj).SetPatientDeclinedClinicalSummary(VisitPrintouts.PatientPlanStateEnum.Print);
                    }
                    else if (string.Compare(sAction, "rbDeclinePatientPlan", true) == 0)
                    {
                        ((VisitPrintouts)obj).SetPatientDeclinedClinicalSummary(VisitPrintouts.PatientPlanStateEnum.Declined);
                    }
                    else if (string.Compare(sAction, "rbNAPatientPlan", true) == 0)
                    {
                        ((VisitPrintouts)obj).SetPatientDeclinedClinicalSummary(VisitPrintouts.PatientPlanStateEnum.NA);
                    }
                }
            }
        }


        #endregion

        #region fields

        /// <summary>
        /// Adds one VisitPrintouts per visit in date order, then the visit receipt and the
        /// superbill; each is initialised against this object inside addPrintout.
        /// </summary>
        private void loadPrintouts()
        {
            IPrintout ipo;
            IEntityObjectList<Visit> oVisits = this._appointment.VisitAppointment.GetSortedList("VisitDate", SortDirection.Ascending);
            foreach (Visit vst in oVisits)
            {
                ipo = new VisitPrintouts(vst);
                ((VisitPrintouts)ipo).ParentForm = this._parentForm;
                this.addPrintout(ipo.Identifier, ipo);
            }
            ipo = new VisitReceiptPrintout();
            this.addPrintout(ipo.Identifier, ipo);
            ipo = new SuperbillPrintout();
            this.addPrintout(ipo.Identifier, ipo);
        }
        /// <summary>
        /// The dictionary is created on first use. Init runs before the printout is stored, and
        /// Dictionary.Add throws ArgumentException if two printouts share an identifier.
        /// </summary>
        private void addPrintout(String key, IPrintout printout)
        {
            if (printouts == null) { printouts = new Dictionary<string, IPrintout>(); }
            printout.Init(this);
            printouts.Add(key, printout);
        }

        #endregion

        #region properties

        public string AppointmentUid
        {
            get { return _appointment.AppointmentUid.ToString(); }
        }

        /// <summary>
        /// Formatted as currency for the current culture; the "$0.00" literal is used only when no
        /// account was loaded.
        /// </summary>
        public string AccountBalanceAll 
        {
            get
            {
                if(this._account != null)
                {
                    return this._account.AccountBalanceAll.ToString("c");
                }
                return "$0.00";
            }
        }

        public string PersonBalanceAll
        {
            get
            {
                if(this._account != null)
                {
                    return this._account.PersonBalanceAll.ToString("c");
                }
                return "$0.00";
            }
        }

        /// <summary>
        /// Shows the AmountInverse of the copay deposit of kind "Account"; it is empty when there
        /// is no such deposit or its Amount is a database null.
        /// </summary>
        public string AccountPayment
        {
            get
            {
                Deposit dep = _appointment.GetCopayDeposit("Account");
                if (dep != null && !dep.IsDBNullValue("Amount"))
                {
                    return dep.AmountInverse.GetValueOrDefault().ToString("c");
                }
                return "";
            }
        }

        /// <summary>
        /// The estimate is generated on every read, even when it is then discarded. A value is
        /// returned, and the XML cached for ShowChargeEstimate, only when the appointment has at
        /// least one superbill and an estimate comes back.
        /// </summary>
        public string ChargeEstimate 
        { 
            get 
            {
                BusinessObject.NonEntityObjects.Financials.ChargeEstimates.IChargeEstimate estimate = AppointmentChargeEstimate.GenerateAppointmentChargeEstimate(this._appointment);
                if (this._appointment.SuperbillAppointment.Count == 0 || estimate == null)
                {
                    return string.Empty;
                }
                else
                {
                    _chargeEstimateXml = estimate.GetXml();
                    return estimate.EstimatedPatientBalance.ToString("C");
                }
            } 
        }

        /// <summary>
        /// Does nothing until ChargeEstimate has been read with a result, because the XML it shows
        /// is cached only by that getter.
        /// </summary>
        public void ShowChargeEstimate()
        {
            if (_chargeEstimateXml != null)
            {
                PrmFormXmlTreeClose.ShowXML(parentForm, "Charge Estimate", _chargeEstimateXml, true);
            }
        }

        /// <summary>
        /// Shows "N/A" when there is no appointment or no primary insurance copay.
        /// </summary>
        public string Copay
        {
            get
            {
                if (this._appointment != null)
                {
                    if (this._appointment.PrimaryInsuranceCopay.HasValue)
                    {
                        return this._appointment.PrimaryInsuranceCopay.Value.ToString("c");
                    }
                }
                return "N/A";
            }
        }

        /// <summary>
        /// Same as AccountPayment, but for the copay deposit of kind "Visit".
        /// </summary>
        public string VisitPayment
        {
            get
            {
                Deposit dep = _appointment.GetCopayDeposit("Visit");
                if (dep != null && !dep.IsDBNullValue("Amount"))
                {
                    return dep.AmountInverse.GetValueOrDefault().ToString("c");
                }
                return "";
            }
        }


        public Dictionary<string, IPrintout> Printouts { get { return printouts; } }

        #region IPrintoutContext Members

        public cyviRix.Prm.BusinessObject.Appointment PatientAppointment { get { return _appointment; } }
        /// <summary>
        /// The first call in a batch opens the printer chooser and keeps the result, and later
        /// calls reuse it until FinishBatch. The printer is chosen even when the HTML is empty, but
        /// printing itself is skipped.
        /// </summary>
        public void PrintHTML(string HTML)
        {
            cyviRix.Prm.Client.UI.Print.PrintHtml doPrint = new cyviRix.Prm.Client.UI.Print.PrintHtml();
            if (printerSettings == null)
            {
                printerSettings = doPrint.choosePrinter(null);
            }
            doPrint.PrinterSettings = printerSettings;
            if (!Uty.IsStringEmpty(HTML))
            {
                doPrint.PrintHtmlString(HTML, doPrintPreview);
            }
        }
        public void FinishBatch()
        {
            printerSettings = null;
        }
        #endregion

        #endregion

    }

    /// <summary>
    /// Printout for the patient visit receipt: Init captures the context's appointment, the
    /// checkbox markup reflects user preferences, and Print hands off to the deposit control's
    /// receipt printing.
    /// </summary>
    public class VisitReceiptPrintout : IPrintout
    {
        IPrintoutContext context = null;
        cyviRix.Prm.BusinessObject.Appointment appointment;
        #region IPrintout Members

        public string Identifier
        {
            get { return "VisitReceiptPrintout"; }
        }

        public string ShortDescription
        {
            get { return "Patient Visit Receipt"; }
        }

        public string LongDescription
        {
            get { return ""; }
        }

        public string ErrorDescription
        {
            get { return ""; }
        }

        public void Init(cyviRix.Prm.Client.Interfaces.IPrintoutContext context)
        {
            this.context = context;
            if (context != null)
            {
                appointment = context.PatientAppointment;
            }
        }

        /// <summary>
        /// The page HTML is ignored; the receipt is built from the appointment uid.
        /// </summary>
        public void Print(string sHTML)
        {
            try
            {
                // visit receipt
                ControlDepositARP.PrintVisitReceipt(null, appointment.AppointmentUid);
            }
            catch (Exception ex)
            {
                // Failures are passed to the application's unhandled-exception handler instead of
                // propagating, so the other printouts in the batch still print.
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex, false);
            }
        }

        public string HtmlInterface()
        {
            // Element ids are built from the Identifier, which gives ckVisitReceiptPrintout for
            // the checkbox and txtVisitReceiptPrintout for the label.
            return "<input id='ck" + Identifier + "' type='checkbox' " + CheckedStr + "/><span class='std' id='txt" + Identifier + "'>&nbsp;" +
                ShortDescription + "</span>";
        }

        bool CheckoutUncheckAll { get { return PrmApplication.ApplicationContext.CurrentUser.GetProperty<bool>("CheckoutUncheckAll"); } }

        bool ActivePortalAccount
        {
            get
            {
                // Looks up the patient's web record by PatientUid; a missing record counts as no
                // portal access.
                PersonWeb personWeb = new PersonWebFactory(this.context.PatientAppointment.Context).FindObject(this.context.PatientAppointment.PatientUid);
                return (personWeb != null && personWeb.PatientWebAccess);
            }
        }

        /// <summary>
        /// When the user has CheckoutUncheckAll set and the patient has web access, the box starts
        /// unchecked; otherwise it follows the user's CheckoutVisitReceipt preference.
        /// </summary>
        string CheckedStr
        {
            get
            {
                if (CheckoutUncheckAll && ActivePortalAccount)
                {
                    return "unchecked";
                }
                else
                {
                    return PrmApplication.ApplicationContext.CurrentUser.GetProperty<bool>("CheckoutVisitReceipt") ?
                        "checked" : "unchecked";
                }
            }
        }

        /// <summary>
        /// Printable only after Init has been given a context and the report reports that a receipt
        /// can be generated for the appointment.
        /// </summary>
        public bool IsPrintable
        {
            get
            {
                return context != null && cyviRix.Prm.Client.UI.Report.PatientVisitReceipt.CanGenerateVisitReceipt(this.appointment);
            }
        }

        #endregion
    }
}
