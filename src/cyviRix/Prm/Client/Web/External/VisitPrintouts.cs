/*
 * Provides the checkout printouts for a single visit. HtmlInterface renders the choices: Print,
 * Declined or NA for the clinical summary, plus optional Prescription and Education Form
 * checkboxes. Print then acts on those choices. The plan choice arrives through
 * SetPatientDeclinedClinicalSummary, while the checkboxes are found by searching the submitted
 * sHTML for "rx" or "ef" followed by the visit Uid. A printed clinical summary creates a
 * disclosure audit record. Education forms are printed under a visit note lock, and this class, as
 * the completion handler, marks each form printed as it finishes.
 */
using log4net;
using cyviRix.Framework.Context;
using cyviRix.Framework.Exceptions;
using cyviRix.Framework.Interfaces;
using cyviRix.Framework.Locking;
using cyviRix.Framework.Util;
using cyviRix.FrameworkBO.Interfaces;
using cyviRix.FrameworkBO.Util;
using cyviRix.FrameworkBO.Util.DisclosureReason;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Print;
using cyviRix.Prm.Client.UI.Report;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.EduForm;
using cyviRix.FrameworkBO.Services.NCPDP;
using Neo;
using Neo.Core;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;

namespace cyviRix.Prm.Client.Web.External
{
    public class VisitPrintouts : IPrintout, IPrintActionCompletionHandler
    {
        private static readonly ILog Logger = Logging.MyLogger;
        private IPrintoutContext context;

        /// <summary>
        /// Writes the disclosure audit after a clinical summary or medical record print.
        /// </summary>
        private IRecordDisclosureAuditCreator _recordDisclosureAuditCreator;

        #region IPrintout Members

        /// <summary>
        /// The visit this printout serves; its Uid is also the Identifier used in every generated
        /// element id.
        /// </summary>
        private Visit _visit;

        public string Identifier
        {
            get { return _visit.VisitUid.ToString(); }
        }

        public string ShortDescription
        {
            get { return _visit.VisitName; }
        }

        public string LongDescription
        {
            get { return ""; }
        }

        public string ErrorDescription
        {
            get { return ""; }
        }

        public void SetPatientDeclinedClinicalSummary(PatientPlanStateEnum patientPlanState)
        {
            // NA and Print both clear PatientDeclinedClinicalSummary; only Declined sets it. Print
            // prints the summary only when the stored choice is Print.
            _patientPlanSelection = patientPlanState;
            if (_patientPlanSelection == PatientPlanStateEnum.Declined)
            {
                _visit.PatientDeclinedClinicalSummary = true;
            }
            else
            {
                _visit.PatientDeclinedClinicalSummary = false;
            }
        }

        /// <summary>
        /// Defaults to Print, so the clinical summary prints unless a caller passes Declined or NA
        /// first.
        /// </summary>
        private PatientPlanStateEnum _patientPlanSelection = PatientPlanStateEnum.Print;

        /// <summary>
        /// Held from lock acquisition until after SaveChanges in the education-form branch of
        /// Print.
        /// </summary>
        private ClientLock lockNote; 

        public enum PatientPlanStateEnum
        {
            NA = 0,
            Print = 1,
            Declined = 2
        }

        /// <summary>
        /// Null unless assigned through ParentForm; it is handed to prescription printing and to
        /// the lock prompt.
        /// </summary>
        protected PrmForm parentForm;
        private readonly IPrescribeService _prescribeService;
        
        public VisitPrintouts(Visit visit)
        {
            _visit = visit;
            _recordDisclosureAuditCreator = new RecordDisclosureAuditCreator();
            _prescribeService = PrmApplication.ApplicationContext.DependencyService.GetInstance<IPrescribeService>();
        }

        public void Init(IPrintoutContext context)
        {
            this.context = context;
        }

        public void Print(string sHTML)
        {
            try
            {
                if (_patientPlanSelection == PatientPlanStateEnum.Print)
                {
                    using (IPrmTextControl printControl = PrmApplication.ApplicationContext.DependencyService.GetInstance<IPrmTextControl>())
                    {
                        printControl.CreateControl();
                        printControl.Visible = false;
                        // The text control is widened to at least 600 pixels and left wider if it
                        // already is.
                        if (printControl.Width < 600)
                            printControl.Width = 600;
			             printControl.EditMode = TXTextControl.EditMode.ReadAndSelect;

                        RPNOptions rpnOptions = null;
                        RelRPNOptionsUserPRMFactory rroFactory = new RelRPNOptionsUserPRMFactory(_visit.Context);
                        // Uses the current user's saved RPN option settings XML when a row exists,
                        // otherwise default options.
                        RelRPNOptionsUserPRM rro = rroFactory.FindFirst("UserPrmUid = {0}", PrmApplication.RuntimeContext.CurrentUserGuid);
                        if (rro != null)
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(rro.RPNOptions.Settings);
                            rpnOptions = new RPNOptions(doc);
                        }
                        else
                        {
                            rpnOptions = new RPNOptions();
                        }

                        // The template comes from the user's "checkoutplan" formatting template
                        // for this visit's clinical note type.
                        Guid formattingTemplateUid = PrmApplication.ApplicationContext.CurrentUser.GetFormattingTemplate(_visit.ClinicalNoteTypeUid, "checkoutplan");

                        var chartAccessUtility = PrmApplication.ApplicationContext.DependencyService.GetInstance<IPrmChartAccessUtilities>();
                        // Restricted Uid lists are loaded for the patient before the interpreter
                        // receives the restricted items, so they can shape the rendered output.
                        chartAccessUtility.LoadRestrictedUidLists(_visit.PatientUid);

                        ListFormattingTemplateFactory ftFact = new ListFormattingTemplateFactory(_visit.Context);
                        ListFormattingTemplate ft = ftFact.FindObject(formattingTemplateUid);
                        ft.ParseTemplateParameters();

                        var ti = TemplateInterpreterUtil.Create(false);
                        ti.RestrictedPatientItems = chartAccessUtility.GetRestrictedPatient(_visit.PatientUid);
                        ti.Interpret(ft, _visit.VisitUid, printControl, rpnOptions, _visit.Context, false, true);

                        // A header is rendered only when the template names a header template.
                        if (ft.HeaderTemplateUid != Guid.Empty)
                        {
                            ListFormattingTemplate ftHeader = ftFact.FindObject(ft.HeaderTemplateUid);
                            ti.InterpretHeader(ftHeader, _visit.PatientUid, printControl, ft.PageNumberLocation, ft.PageNumberStyle, ft.SuppressLogo, null, null);
                        }
			            
                        // The control is switched from ReadAndSelect to ReadOnly just before
                        // printing.
                        printControl.EditMode = TXTextControl.EditMode.ReadOnly;
                        printControl.Print("CheckoutReport");

                        //Create Audit entry for either clinical summary or medical records print
                        var disclosureType = RecordDisclosureAuditBase.DisclosureTypes.MedicalRecords;
                        var disclosureMethod = RecordDisclosureAuditBase.DisclosureMethods.Printed;

                        // An audit is written for every summary print: it is recorded as
                        // MedicalRecords unless the template qualifies as a clinical summary, and
                        // the reason is always "released to patient".
                        if (ft.QualifiesAsClinicalSummary)
                        {
                            disclosureType = RecordDisclosureAuditBase.DisclosureTypes.ClinicalSummary;
                        }

                        CreateRecordDisclosureAudit(_visit.Context, _visit.PatientUid, _visit.VisitUid, SystemGuid.ListDisclosureReasonReleasedToPatient, ft.Name,
                            disclosureType, disclosureMethod);
                    }
                }


                // The checkbox state is read from the submitted markup. For example, with
                // Identifier "abc", "rxabc" is located and a case-sensitive "CHECKED" is sought in
                // the 90 characters from there. The three-argument IndexOf requires at least 90
                // characters to follow the id, or it throws.
                int iCheckRx = sHTML.IndexOf("rx" + Identifier);
                if (iCheckRx != -1 && sHTML.IndexOf("CHECKED", iCheckRx, 90) > 0)
                {
                    // Print any medication that is paper only
                    foreach (RelVisitMedication relVisitMedication in _visit.RelVisitMedicationVisit)
                    {
                        // A medication prints on paper only if it is ready to prescribe, is not
                        // eligible for e-prescribing under these flags, is not deleted, is not
                        // administered and is not yet prescribed.
                        if (relVisitMedication.ReadyToPrescribe && 
                            !_prescribeService.EPrescribeStatus(relVisitMedication, false, true, false, false) && 
                            !relVisitMedication.IsDelete && 
                            !relVisitMedication.IsAdministered() && 
                            !relVisitMedication.Prescribed)
                        {
                            ClientPrint.PrintPrescription(parentForm, relVisitMedication, false);
                        }
                    }
                }

                int iCheckEF = sHTML.IndexOf("ef" + Identifier);
                // The education-form checkbox is detected in the same way as the prescription box,
                // using "ef" plus the visit Uid.
                if (iCheckEF != -1 && sHTML.IndexOf("CHECKED", iCheckEF, 90) > 0)
                {
                    ILockInfo lockInfo = null;
                    Guid sessionUid = PrmApplication.RuntimeContext.CurrentUserGuid;
                    Guid lockCaller = Guid.NewGuid();

                    //Note: lock(visit) within GetLock may prompt user to unlock, allowing time for the visit to get saved below if in context.
                    lockNote = ClientLockHelper.GetVisitNoteLock(PrmApplication.RuntimeContext, _visit, sessionUid, lockCaller, out lockInfo, ParentForm);

                    // The printed-date information for this provider, patient and visit is fetched
                    // into the visit's context ahead of the recurrence filter below.
                    _visit.Context.FetchEntityList("LoadEduFormInformationPrintedDate", "@providerUid", _visit.RenderingProviderUid, "@patientUid", _visit.PatientUid, "@visitUid", _visit.VisitUid);

                    // Collects the Uids of non-deleted visit education forms that are not inside
                    // their recurrence interval for the visit date.
                    List<Guid> eduFormUids = _visit.VisitEduFormVisit
                        .Where(vef =>
                            !vef.IsDelete &&
                            !new EduFormPrint().InRecurrenceInterval(_visit.Context, vef.EduFormUid, (DateTime)_visit.VisitDate)
                        )
                        .Select(vef => vef.VisitEduFormUid)
                        .ToList();

                    if (eduFormUids.Any())
                    {
                        // Passing this class as the completion handler means PrintActionCompleted
                        // or PrintActionFailed runs for each form.
                        new EduFormPrint()
                            .Print(
                                _visit.Context, 
                                eduFormUids, 
                                this, // IPrintActionCompletionHandler
                                new PrintUtilities(), 
                                Guid.Empty,
                                true);
                    }


                    // Forms without content are reported to the user, whether or not anything was
                    // printed.
                    string missingForms = ControlScheduledEduForms.GetEduFormsLackingContent(_visit.VisitEduFormVisit.GetReadOnlyList());
                    if (missingForms.Length > 0)
                    {
                        ControlScheduledEduForms.DisplayEduFormNoContentMsg(missingForms);
                    }

                    //  unlock Visit
                    if (lockNote != null)
                    {
                        //  Check filter criteria for an auto assigned batch
                        ARBatch autoArBatch = PrmApplication.ApplicationContext.CurrentUser.GetAutoAssignedBatchForNewSuperbillProcedure(_visit.Context, _visit.FinancialCenter);

                        // When the user has an auto-assigned batch for the visit's financial
                        // center, superbills are synced to it before the save.
                        if (autoArBatch != null)
                            _visit.SyncSuperbills(autoArBatch.ARBatchUid, false, null);

                        // The save and unlock happen only when a lock was obtained; without a
                        // lock, changes made here stay unsaved by this method.
                        _visit.Context.SaveChanges();
                        lockNote.Unlock();
                        lockNote.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any branch are passed to the application's unhandled-exception
                // handler.
                PrmApplication.ApplicationContext.RaiseUnhandledException(this, ex);
            }
        }

        public string HtmlInterface()
        {
            // Requires Init to have set the context, and returns an empty string when the
            // appointment is missing or has no visits.
            if (context.PatientAppointment != null && context.PatientAppointment.VisitAppointment.Count > 0)
            {
                if (context.PatientAppointment.VisitAppointment.Count == 1)
                {
                    return "<div class='std' checked='true'>" + GenerateVisitPrintoutOptions() + "</div>";
                }
                else
                {
                    // With several visits, each block is headed by its visit name and the options
                    // are indented in a two-column table.
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<span class='std' checked='true'><b>Clinical Summary: ");
                    sb.Append(_visit.VisitName);
                    sb.Append("</b></span><table width='100%' class='std'><col width='10px'/><col/><tr><td/><td>");
                    sb.Append(GenerateVisitPrintoutOptions());
                    sb.Append("</td></tr></table>");
                    return sb.ToString();
                }
            }
            return "";
        }

        private string GenerateVisitPrintoutOptions()
        {
            StringBuilder sb = new StringBuilder();

            // The radio group name takes the current millisecond as its suffix; for example, at
            // 12.042 seconds the name is "PatientPlan042".
            string buttonGroupId = "PatientPlan" + System.DateTime.Now.ToString("fff");
            sb.Append("<b>Clinical Summary</b><br/>");
            // Print starts selected, matching the default of _patientPlanSelection, and each radio
            // id ends in the visit Uid.
            sb.Append("&nbsp;&nbsp;<input id='rbPrintPatientPlan__" + Identifier + "' type='radio' name='" + buttonGroupId + "' value='Print' checked='true' onclick='PatientPlan_Click(this)' /><span>&nbsp;Print</span>");
            sb.Append("<br/>");
            sb.Append("&nbsp;&nbsp;<input id='rbDeclinePatientPlan__" + Identifier + "' type='radio' name='" + buttonGroupId + "' value='Decline' onclick='PatientPlan_Click(this)' /><span>&nbsp;Declined by Patient</span>");
            sb.Append("<br/>");
            sb.Append("&nbsp;&nbsp;<input id='rbNAPatientPlan__" + Identifier + "' type='radio' name='" + buttonGroupId + "' value='NA' onclick='PatientPlan_Click(this)' /><span>&nbsp;NA</span>");
            sb.Append("<br/>");

            // The Prescription box is shown checked only when there are ready, unprescribed and
            // non-electronic prescriptions and the user passes the RxWrite;RxPrint access check.
            if (_prescribeService.ReadyToPrescribeCount(_visit) > 0 &&
                _prescribeService.UnprescribedCount(_visit) > 0 && 
                _prescribeService.NonEPrescriptionCount(_visit) > 0 &&
                PrmApplication.ApplicationContext.SecurityAccessControl.ValidateAllowAccess(null,"RxWrite;RxPrint"))
            {
                sb.Append("<br/><input id='rx" + Identifier + "' type='checkbox' " + "checked" + "/><span>&nbsp;Prescription</span>");
            }
            else if (_prescribeService.UnprescribedCount(_visit) == 0)
            {
                // With nothing unprescribed, the box is shown disabled and unchecked. In any other
                // case no box is rendered, so Print finds no "rx" id.
                sb.Append("<br/><input id='rx" + Identifier + "' type='checkbox' " + "unchecked disabled" + "/><span disabled>&nbsp;Prescription</span>");
            }
            
            // The Education Form box appears only when the visit has education forms, and its
            // default state comes from CheckedStr.
            if (_visit.VisitEduFormVisit.Count > 0)
            {
                sb.Append("<br/><input id='ef" + Identifier + "' type='checkbox' " + CheckedStr + "/><span>&nbsp;Education Form</span>");
            }
            return sb.ToString();
        }

        public bool IsPrintable
        {
            get { return true; }
        }

        public PrmForm ParentForm
        {
            get { return parentForm; }
            set { parentForm = value; }
        }

        private bool CheckoutUncheckAll
        {
            get
            {
                return PrmApplication.ApplicationContext.CurrentUser.GetProperty<bool>("CheckoutUncheckAll");
            }
        }

        private bool ActivePortalAccount
        {
            get
            {
                PersonWeb personWeb = new PersonWebFactory(context.PatientAppointment.Context).FindObject(context.PatientAppointment.PatientUid);
                return personWeb != null && personWeb.PatientWebAccess;
            }
        }

        private string CheckedStr
        {
            get
            {
                // The box starts clear when the user has CheckoutUncheckAll and the patient has
                // portal access; otherwise the CheckoutEducationForm preference decides.
                if (CheckoutUncheckAll && ActivePortalAccount)
                    return "unchecked";
                else
                {
                    if(!PrmApplication.ApplicationContext.CurrentUser.GetProperty<bool>("CheckoutEducationForm"))
                        return "unchecked";
                    return "checked";
                }
            }
        }

        /// <summary>
        /// Creates an audit trail record
        /// </summary>
        /// <param name="objectContext">Context used to look up the patient and store the audit</param>
        /// <param name="patientUid">Uid of the affected patient</param>
        /// <param name="visitUid">Uid of the visit from which the document was printed</param>
        /// <param name="disclosureReasonUid">Uid of the disclosure reason</param>
        /// <param name="documentName">Name of the document that was printed</param>
        /// <param name="disclosureType">ClinicalSummary or MedicalRecords</param>
        /// <param name="disclosureMethod">How the document was disclosed</param>
        private void CreateRecordDisclosureAudit(ObjectContext objectContext, Guid patientUid, Guid visitUid, Guid disclosureReasonUid, string documentName, RecordDisclosureAuditBase.DisclosureTypes disclosureType, RecordDisclosureAuditBase.DisclosureMethods disclosureMethod)
        {
            PersonFactory personFactory = new PersonFactory(objectContext);
            var persons = personFactory.Find("PersonUid={0}", patientUid);
            if (persons.Count <= 0)
            {
                // Stops the audit when the patient has no Person record.
                throw new DeveloperException("No Person entry found for " + patientUid + ".  Exception thrown by CreateRecordDisclosureAudit.");
            }
            Person person = persons[0];
            PRMRecordDisclosureAuditCreationData disclosureData = new PRMRecordDisclosureAuditCreationData
            {
                PatientUid = patientUid, 
                DisclosureMethod = disclosureMethod, 
                DisclosureType = disclosureType, 
                VisitUid = visitUid,
                DocumentName = documentName,
                DisclosureReasonUid = disclosureReasonUid
            };
            // The disclosure description is filled in from the first matching Person before the
            // audit is created.
            disclosureData.FillInDisclosureDescription(person);
            _recordDisclosureAuditCreator.CreateAudit(objectContext, disclosureData);
        }

        public void PrintActionCompleted(Guid visitEduFormUid)
        {
            // Receives a VisitEduFormUid, the same kind of Uid that Print passed to EduFormPrint.
            VisitEduForm visitEduForm = FindVisitEduForm(_visit.Context, visitEduFormUid);
            // A Uid that matches no form in the visit context is ignored.
            if(visitEduForm == null)
                return;

            ControlScheduledEduForms.EduFormHasBeenPrinted(_visit.Context, visitEduForm);
        }

        public void PrintActionFailed(Guid uid, ActionResult actionRequest)
        {
            // A failed form is only logged, and its printed state is left unchanged.
            Logger.ErrorFormat("Unable to Print Educational Form {0} - {1}", uid, actionRequest.ResultMessage);
        }
        
        private VisitEduForm FindVisitEduForm(ObjectContext objectContext, Guid visitEduFormUid)
        {
            var visitEduFormFactory = new VisitEduFormFactory(objectContext);
            return visitEduFormFactory.FindObject(visitEduFormUid);
        }
        #endregion
    }
}
