/*
 * Builds the HTML for a visit's Rx summary panel and adds or removes a visit procedure when a
 * procedure checkbox is checked or cleared. The constructor finds the visit note and the
 * visit-security flag from the hosting control or message form, and reads which sections to show
 * from the summary control's data XML. GetHTML calls one Generate method per enabled section. Each
 * method writes an HTML fragment into its own string field and returns how many restricted items
 * it left out. GetHTML then joins the fragments and puts a restriction banner in front when that
 * total is above zero.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Neo.Core;
using Neo.Core.Qualifiers;
using Neo.Core.Util;
using cyviRix.Framework.Core;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.FrameworkBO.FNC;
using cyviRix.FrameworkBO.Util.RxFDB;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.BusinessObject.NonEntityObjects.ProblemDiagnosis;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.FNC;
using cyviRix.Prm.Client.UI.Messaging;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using cyviRix.Prm.Client.UI.Report;

namespace cyviRix.Prm.Client.Web.External
{
    public class VisitRxSummary : ExternalHandler
    {
        /// <summary>
        /// Banner text that GetHTML shows in red above the sections when at least one item was
        /// hidden by visit security.
        /// </summary>
        private const string cRestrictedVisitNoteInformation = "Restricted Visit Note Information";

        protected IVisitNote visitNote;
        protected IFNCParent fncParent;
        /// <summary>
        /// Set only by getVisitNote, and only from fncParent.EnforceVisitSecurity, so whenever it
        /// is true fncParent is non-null and the RestrictedPatientChart checks below can
        /// dereference it.
        /// </summary>
        protected bool enforceVisitSecurity;

        /// <summary>
        /// HTML fragments, one per section, filled by the Generate methods and joined by GetHTML. A
        /// section whose flag is off leaves its field null, and null concatenates as an empty
        /// string.
        /// </summary>
        protected string allergies;
        protected string problemDiagnosisHistory;
        protected string activeMeds;
        protected string lastSuccessfulePrescribeDownloadStatus;
        protected string quickOrders;

        protected bool includeAllergies;
        protected bool includeActiveMeds;
        protected bool includeProbDiagHist;
        protected bool includeERxStatus;
        protected bool includeQuickOrders;

        protected ControlVisitRxSummary cvrxs;
        protected XmlElement xmlData;

        /// <summary>
        /// Background colour for the narrow leading cell of each data row and for the eRx status
        /// cells.
        /// </summary>
        string bgcolor = UIStandard.WebBackgroudColorTag;
        protected string codeName = string.Empty;

        public VisitRxSummary(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // The summary control is the handler control's parent; when the parent is some other
            // type, cvrxs and xmlData are null and the fixed defaults in the else branch apply.
            cvrxs = parentControl.Parent as ControlVisitRxSummary;
            xmlData = cvrxs?.DataXml;
            // fncParent must be assigned before getVisitNote runs, because that method reads it to
            // choose where the visit note comes from.
            fncParent = parentControl.Tag as IFNCParent;
            visitNote = getVisitNote(parentControl);

            if (xmlData != null)
            {
                // Each flag is read from SelectedValues in the control's data XML, with true
                // supplied as the fallback value.
                includeAllergies = XmlUtil.GetElementValue<bool>(xmlData, "SelectedValues/DisplayAllergies", true);
                includeActiveMeds = XmlUtil.GetElementValue<bool>(xmlData, "SelectedValues/DisplayActiveMeds", true);
                includeProbDiagHist = XmlUtil.GetElementValue<bool>(xmlData, "SelectedValues/DisplayProblemDiagnosisHistory", true);
                includeERxStatus = XmlUtil.GetElementValue<bool>(xmlData, "SelectedValues/DisplayeRxDownloadStatus", true);
                includeQuickOrders = XmlUtil.GetElementValue<bool>(xmlData, "SelectedValues/DisplayQuickOrders", true);
            }
            else
            {
                includeAllergies = true;
                includeActiveMeds = true;
                includeProbDiagHist = true;
                includeERxStatus = true;
                // Without data XML there are no Code elements to list, so quick orders stay off
                // while the other sections default to on.
                includeQuickOrders = false;
            }
        }

        /// <summary>
        /// This method handles onclick for checkbox items in Patient Chart  
        /// </summary>
        public void ClickServiceOrder(bool isChecked, string checkBoxID, string checkBoxValue, string guidName)
        {
            // new Guid throws FormatException when guidName is not a valid GUID string, before any
            // lookup is made.
            Guid procUID = new Guid(guidName);

            ListProcedureFactory listProcedureFactory = new ListProcedureFactory(visitNote.Visit.Context);
            ListProcedure listProc = listProcedureFactory.FindObject(guidName);

            if (listProc == null)
            {
                // When the procedure definition is missing, the user is told and the summary is
                // redrawn so that the checkbox returns to its previous state.
                MessageBox.Show((IWin32Window)fncParent, "The procedure was not configured correctly and cannot be ordered.  Please contact your administrator", "Configuration Error");
                // reset the checkboxes
                if (cvrxs != null)
                {
                    cvrxs.Redraw();
                }
                return;
            }

            VisitProcedureFactory visitProcedureFactory = new VisitProcedureFactory(visitNote.Visit.Context);
            // Only a non-deleted VisitProcedure for this procedure counts as already on the visit.
            VisitProcedure visitProc = visitProcedureFactory.FindFirst("VisitUid = {0} and ProcedureUid = {1} and IsDeleted=0", visitNote.VisitUid, procUID);

            if (isChecked)
            {
                // Checking a procedure that is already on the visit changes nothing, so repeated
                // clicks cannot add duplicates.
                if (visitProc == null)
                {
                    //Adding procedure to note
                    Guid ordererRenderingUid = visitNote.ProviderRenderingUid;

                    // Returns the organization to record the procedure under, or Guid.Empty when
                    // the user may not add it. The owner for the prompt is the form when there is
                    // one, otherwise the handler control.
                    Guid procOrganizationUid = ControlSPSO.PermissionToAddProcedureAs(ordererRenderingUid, listProc, parentForm != null ? (IWin32Window)parentForm : parentControl);
                    //prevent adding doc sub-specialty procedures by provider or other users who can't add them

                    if (procOrganizationUid == Guid.Empty)
                        return;

                    visitProc = VisitProcedure.Create(visitNote.Visit, listProc,
                        checkBoxValue, null, visitNote.AutoLinkDxCpt, false,
                        procOrganizationUid, Guid.Empty, Guid.Empty,
                        PrmApplication.RuntimeContext.CurrentUserGuid,
                        visitNote.LoginName);

                    // The new procedure is completed before it is passed to the patient's HM rule
                    // details.
                    visitProc.UpdateCompleted();

                    visitNote.Visit.Patient.AddPatientHMRuleDetail(visitProc);
                }
            }
            else
            {
                if (visitProc != null)
                {
                    // A completed note whose procedure row is not newly added goes through a
                    // confirmation. Its observation orders are only marked inactive, and its HM
                    // rule detail is not removed.
                    if (visitNote.IsCompleted && visitProc.Row.RowState != DataRowState.Added)
                    {
                        if (MessageBox.Show("Do you want to remove this item?", "Deleting", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                        {
                            // Only observation orders that FNCDefinition allows to be removed
                            // without a result are changed; the rest stay as they are.
                            foreach (var oo in visitProc.ObservationOrderVisitProcedure.GetSortedList("ObservationOrderUid"))
                            {
                                if (FNCDefinition.CanRemoveObservationOrderNoResult(oo))
                                {
                                    oo.Inactive = true;
                                }
                            }
                            visitNote.Visit.VisitItemDelete(visitProc, visitNote.LoginName, PrmApplication.RuntimeContext.CurrentUserGuid);
                        }
                    }
                    else
                    {
                        //Because we are removing procedure, we should remove the
                        //P/C act on we added when procedure was added.
                        visitNote.Visit.Patient.RemovePatientHMRuleDetail(visitProc);

                        foreach (var oo in visitProc.ObservationOrderVisitProcedure.GetSortedList("ObservationOrderUid"))
                        {
                            if (FNCDefinition.CanRemoveObservationOrderNoResult(oo))
                            {
                                oo.Delete();
                            }
                        }

                        codeName = visitProc.Name;
                        visitNote.Visit.VisitItemDelete(visitProc, visitNote.LoginName, PrmApplication.RuntimeContext.CurrentUserGuid);
                    }
                }
                // Runs whenever a procedure was found, including after its removal and after the
                // user answers No.
                visitProc?.UpdateCompleted();
            }
        }

        /// <summary>
        /// This method generates quick order HTML
        /// </summary>
        private void GenerateQuickOrders()
        {
            StringBuilder sb = new StringBuilder();

            GenerateCaption(sb, "Lab Quick Orders");
            sb.Append("<table border='0' width='100%'>").AppendLine();

            if (xmlData != null)
            {
                // GetElementsByTagName searches all descendants, so every Code element anywhere in
                // the data XML becomes a row. Elements without a CodeName attribute are skipped,
                // and the others must carry CodeGuid.
                XmlNodeList items = xmlData.GetElementsByTagName("Code");
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].Attributes["CodeName"] != null)
                    {
                        codeName = items[i].Attributes["CodeName"].Value;
                        string codeGuid = items[i].Attributes["CodeGuid"].Value;
                        sb.Append("<tr class='small' >").AppendLine();
                        // The box starts checked when a non-deleted visit procedure already has
                        // this ProcedureUid.
                        bool chk = visitNote.Visit.VisitProcedureVisit.FindFirst("ProcedureUid = {0} and IsDeleted=0", codeGuid) != null ? true : false;
                        // The checkbox name holds the procedure GUID and its value holds the
                        // display name, both HTML-encoded.
                        sb.Append("<td><input type='checkBox' onclick='setCodeValues(this);' " + (chk ? "checked " : "") + "name='" + HtmlText(codeGuid) + "' value='" + HtmlText(codeName) + "' id='myCheckBox'>").AppendLine();
                        sb.Append((HtmlText(codeName) + "</td>")).AppendLine();
                        sb.Append("</tr>").AppendLine();
                    }
                }
            }
            sb.AppendLine("</table>").AppendLine();

            quickOrders = sb.ToString();
        }


        /// <summary>
        /// Get the html for Rx Summary
        /// </summary>
        /// <returns>html output</returns>
        public string GetHTML()
        {
            string html = string.Empty;

            try
            {
                // Sum of items hidden by visit security across the sections.
                int rstrictionCnt = 0;

                rstrictionCnt += GenerateAllergies();

                // Problem/diagnosis and medication queries share one new default context, which is
                // disposed right after both sections are built. Allergies instead use the visit
                // note's own context.
                using (ObjectContext contextNonArchive = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
                {
                    rstrictionCnt += GenerateProblemDiagnosis(contextNonArchive);
                    rstrictionCnt += GenerateActiveMeds(contextNonArchive);
                }
                
                if (includeERxStatus)
                    GenerateePrescribeDownloadStatus();

                if (includeQuickOrders)
                    GenerateQuickOrders(); 

                StringBuilder sb = new StringBuilder();
                // For example, two restricted medications and no restricted problems give a total
                // of 2, so the banner table is placed in front of the sections.
                if (rstrictionCnt > 0)
                {
                    sb.AppendFormat("<table border='0' width='100%'><tr class='mediumHeader'><td style='color:red'>{0}</td></tr></table>", cRestrictedVisitNoteInformation);
                    html = sb.ToString() + "<br>" + allergies + " <br>" + activeMeds + "<br>" + problemDiagnosisHistory + "<br>" + lastSuccessfulePrescribeDownloadStatus + "<br>" + quickOrders;
                }
                else
                {
                    html = allergies + "<br>" + activeMeds + "<br>" + problemDiagnosisHistory + "<br>" + lastSuccessfulePrescribeDownloadStatus + "<br>" + quickOrders;
                }           

                return html;
            }
            catch (Exception e)
            {
                // Any failure is logged, and the panel shows the encoded exception text instead of
                // throwing to the caller.
                log4net.ILog log = Logging.MyAppLogger;
                Logging.LogException(log, "Exception Rx Summary: ", e);
                HtmlWriter hw = new HtmlWriter();
                return "<br/>Exception: " + hw.HTMLEncode(e.ToString()) + "<br/>" + hw.HTMLEncode(html);
            }
        }

        /// <summary>
        /// This method Generates allergies
        /// </summary>
        /// <returns>counter</returns>
        protected int GenerateAllergies()
        {
            int count = 0;
            // Allergies have no visit-security check, so this method always returns 0.
            if (!includeAllergies)
            {
                return count;
            }

            var dynQ = new DynamicQualifier();
            dynQ.AppendCondition("PatientUid", DynamicQualifier.ComparisonType.Equal, visitNote.Visit.PatientUid);
            // Matches drug, environment and food allergy history entries for the visit's patient.
            dynQ.AppendMultipleOrCondition("HistoryGroupUid", DynamicQualifier.ComparisonType.Equal, new object[] { SystemGuid.HistoryGroupDrugAllergy, SystemGuid.HistoryGroupEnvironmentAllergy, SystemGuid.HistoryGroupFoodAllergy });
            // Active strictly before the visit date and not yet inactive on it. An allergy
            // inactivated the day after the visit is listed; one inactivated before the visit is
            // not.
            dynQ.AppendCondition("ActiveDate", DynamicQualifier.ComparisonType.IsLessThan, visitNote.Visit.VisitDate);
            dynQ.BeginGroupCondition(DynamicQualifier.ConjunctorType.Or);
            dynQ.AppendCondition("InactiveDate", null);
            dynQ.AppendCondition("InactiveDate", DynamicQualifier.ComparisonType.IsGreaterThan, visitNote.Visit.VisitDate);
            dynQ.EndGroupCondition();

            var fetchSpec = new FetchSpecification(typeof(PatientHistory))
            {
                Qualifier = dynQ.Qualifer
            };
            var allergList = visitNote.ObjectContext.GetLocalObjects(fetchSpec);
            allergList.Sort(new AllergiesRxSummaryComparer());
            StringBuilder sb = new StringBuilder();
            GenerateCaption(sb, "Allergies");
            sb.Append("<table border='0' width='100%'><tr class='smallHeader'><td colspan='2'>Allergen</td><td>Reaction</td></tr>").AppendLine();
            Guid headerUid = Guid.Empty;
            bool oddRow = true;
            foreach (PatientHistory ph in allergList)
            {
                // emit a new header if the category (Drug, Env, Food) is different from the last one
                if (headerUid != ph.HistoryGroupUid)
                {
                    // header with colspan 3
                    sb.AppendFormat("<tr class='smallHeader'><td colspan='3'>{0}</td></tr>", HtmlText(ph.HistoryGroupName)).AppendLine();
                    headerUid = ph.HistoryGroupUid;
                    oddRow = true;
                }

                //Handle one patient Allergen getting multiple Reactions
                string allergen = string.Empty, reaction = string.Empty;
                // The allergen is the QuestionName of the first detail in display order. Reactions
                // are the non-empty AnswerNames joined with commas, so answers "Hives", "" and
                // "Rash" give "Hives, Rash".
                foreach (PatientHistoryDetail pD in ph.PatientHistoryDetailPatientHistory.GetSortedList("QuestionDisplayOrder"))
                {
                    if (string.IsNullOrEmpty(allergen))
                        allergen = pD.QuestionName;

                    if (!String.IsNullOrEmpty(pD.AnswerName))
                    {
                        if (!string.IsNullOrEmpty(reaction))
                            reaction += ", ";
                        reaction += pD.AnswerName;
                    }
                }

                GenerateRowHeader(sb, ref oddRow);
                sb.AppendFormat("<td bgcolor='{2}'></td><td>{0}</td><td>{1}</td>", HtmlText(allergen), HtmlText(reaction), bgcolor);
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</table>");
            allergies = sb.ToString();

            return count;
        }

        /// <summary>
        /// This generates problem dianosis
        /// </summary>
        /// <param name="oc">ObjectContext</param>
        protected int GenerateProblemDiagnosis(ObjectContext oc)
        {
            int count = 0;
            if (!includeProbDiagHist)
            {
                return count;
            }


            var filterType = "ControlMedicalHxFilter";
            var filtersubType = "";
            // The user's saved medical history filter is looked up in the user settings XML under
            // this Type and an empty SubType.
            var xp = String.Format("Settings/MedicalHxFilter/Filter[@Type='{0}' and @SubType='{1}']", filterType, filtersubType);

            var currentUser = PrmApplication.ApplicationContext.CurrentUser;
            var userFilter = currentUser.GetElement(xp, false);
            // When the user has no saved filter, Guid.Empty is passed as the filter id.
            var filterUid = XmlUtil.GetAttributeValue<Guid>(userFilter, "FilterUid", Guid.Empty);

            var pmhfCriteria = new PatientMedicalHxFilterCriteria(filterUid, oc) { ShowOnlyActive = true };
            var problemDiagnosisUtility = new PatientProblemDiagnosisUtility(visitNote.PatientUid, visitNote.VisitUid, visitNote.VisitDate, oc, fncParent);
            // The list is taken as of the visit date and limited to active entries.
            var pdhs = problemDiagnosisUtility.GetCurrentListWithFilter(pmhfCriteria, new NeoDate(visitNote.VisitDate));

            StringBuilder sb = new StringBuilder();
            GenerateCaption(sb, "Problem/Diagnosis History");
            sb.Append("<table border='0' width='100%'><tr class='mediumHeader'><td></td><td>Name</td><td>Onset</td></tr>").AppendLine();
            bool oddRow = true;
            foreach (PatientProblemDiagnosisHistory pdh in pdhs)
            {
                // A restricted entry is counted for the banner and gets no row.
                if (enforceVisitSecurity && fncParent.RestrictedPatientChart.IsRestrictedVisitUid(pdh.VisitUid))
                {
                    count++;
                }
                else
                {
                    string name = string.Empty, onset = string.Empty;
                    // Name and OnsetTimeFrame are checked for DBNull first; a missing value shows
                    // as an empty cell.
                    if (!pdh.IsDBNullValue("Name")) name = pdh.Name;
                    if (!pdh.IsDBNullValue("OnsetTimeFrame")) onset = pdh.OnsetTimeFrame.Answer;

                    GenerateRowHeader(sb, ref oddRow);
                    sb.AppendFormat("<td bgcolor='{2}'></td><td>{0}</td><td>{1}</td>", HtmlText(name), HtmlText(onset), bgcolor);
                    sb.AppendLine("</tr>");
                }
            }
            sb.Append("</table>").AppendLine();
            problemDiagnosisHistory = sb.ToString();
            return count;
        }

        /// <summary>
        /// This generates the active meds
        /// </summary>
        /// <param name="oc">Obect Content</param>
        /// <returns>count</returns>
        protected int GenerateActiveMeds(ObjectContext oc)
        {
            int count = 0;
            if (!includeActiveMeds)
            {
                return count;
            }

            NeoDate visitDate = visitNote.Visit.VisitDate;

            // The result of this named call with the patient id is not kept. It runs against oc
            // before the SIG cache is set from that context and before the fetch below.
            oc.GetObjects("LoadPatientMedication", new object[] { "@p_PatientUid", visitNote.PatientUid });
            MedicationSIG.SetMedicationSIGCache(oc);

            StringBuilder sb = new StringBuilder();


            FetchSpecification fetchSpec = new FetchSpecification(DefaultEntityMapFactory.SharedInstance.GetMap(typeof(RelPatientMedication), true));
            // Unlike allergies, ActiveDate is inclusive here, so a medication started on the visit
            // date is listed. Medications whose SIG has a discontinue reason are excluded.
            fetchSpec.Qualifier = Qualifier.Format("PatientUid = {0} and (InactiveDate = null or InactiveDate > {1}) and ActiveDate <= {2} and MedicationSIG.DiscontinueReasonUid = null", visitNote.PatientUid, visitDate, visitDate);
            // Spans load each medication's SIG and SIG details with the medications, ready for the
            // instruction text below.
            fetchSpec.Spans = new string[] { "MedicationSIG", "MedicationSIG.SIGDetailMedicationSIG" };

            IEntityObjectList<RelPatientMedication> list = null;
            
            list = (IEntityObjectList<RelPatientMedication>)oc.GetObjects(fetchSpec, false, GetObjectsRules.RefreshAll, -1); // -1 is all records

            // With no medications, the method returns before activeMeds is assigned, so this call
            // adds no Active Medications caption or table.
            if (list == null || list.Count == 0)
            {
                return count;
            }

            DrugHistoryListSortCompare comparer = new DrugHistoryListSortCompare();
            list.Sort(comparer);

            GenerateCaption(sb, "Active Medications");
            sb.Append("<table border='0' width='100%'>").AppendLine();

            bool oddRow = true;
            string lastDrugDescription = string.Empty;
            
            DrugCommonUtility drugUtil = new DrugCommonUtility();
            
            foreach (RelPatientMedication pm in list)
            {
                
                bool isActiveDrug = pm.IsActiveDrug(visitDate);
                bool isDeletedDrug = pm.IsDeletedDrug(); 

                // A restricted medication is counted for the banner and gets no row.
                if (enforceVisitSecurity && fncParent.RestrictedPatientChart.IsRestrictedRelVisitMedicationUid(pm.PatientUid, pm.RelVisitMedicationUid))
                {
                    count++;
                }
                else
                {
                    string drugDescription = DrugCommon.GetDrugDescriptionFromPatientMed(pm, false);
                    string medDescription = drugDescription;

                    // Without a full-text SIG, the row shows the drug description. With one, it
                    // shows the built instruction, or FullTextSIG when that instruction is empty.
                    // Any Notes are then appended as the D/C reason.
                    if (pm.MedicationSIG != null && !pm.MedicationSIG.IsDBNullValue("FullTextSIG"))
                    {
                        
                        medDescription = drugUtil.GetMedicationInstruction(pm.MedicationSIG, 0);
                        

                        
                        if (medDescription.Length == 0)
                        {
                            medDescription = pm.MedicationSIG.FullTextSIG;
                        }
                        if (!pm.IsDBNullValue("Notes") && pm.Notes.Length > 0)
                            medDescription = medDescription + "-D/C reason:" + pm.Notes;
                    }

                    medDescription = HtmlText(medDescription);

                    // Both branches write the same row for an active drug. Only a new description
                    // updates lastDrugDescription, and drugs that are not active on the visit date
                    // get no row either way.
                    if (drugDescription.Equals(lastDrugDescription))
                    {
                        if (isActiveDrug)
                        {
                            GenerateRowHeader(sb, ref oddRow);
                            // A deleted drug that is still active on the visit date is shown
                            // struck through.
                            if (isDeletedDrug) sb.AppendFormat("<td><s>{0}</s></td>", medDescription);
                            else sb.AppendFormat("<td>{0}</td>", medDescription);
                            sb.AppendLine("</tr>");
                        }
                    }
                    else
                    {
                        if (isActiveDrug)
                        {
                            GenerateRowHeader(sb, ref oddRow);
                            if (isDeletedDrug) sb.AppendFormat("<td><s>{0}</s></td>", medDescription);
                            else sb.AppendFormat("<td>{0}</td>", medDescription);
                            sb.AppendLine("</tr>");

                            lastDrugDescription = drugDescription;
                        }
                    }
                }
            }
            sb.AppendLine("</table>");

            activeMeds = sb.ToString();
            return count;
        }

        /// <summary>
        /// This method Generates Html row header based on odd/even
        /// </summary>
        /// <param name="sb">StringBuilder object containing data.</param>
        /// <param name="oddRow">Even or odd, for shading the row.</param>
        protected void GenerateRowHeader(StringBuilder sb, ref bool oddRow)
        {
            // Rows alternate white and whitesmoke: starting with true, the first row is white and
            // the next whitesmoke. Mouse-out restores the row's own colour.
            sb.AppendFormat("<tr class='small' bgcolor='{0}' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='unHiliteRow(\"{0}\");'>", oddRow ? "white" : "whitesmoke");
            // Flipping the caller's flag through ref is what makes the next call use the other
            // colour.
            oddRow = !oddRow;
        }

        /// <summary>
        /// This method Generates a caption header for the section.
        /// </summary>
        /// <param name="sb">StringBuilder object containing data.</param>
        /// <param name="caption">extra text that tags the HTML element, but is not displayed on its own.</param>
        protected void GenerateCaption(StringBuilder sb, string caption)
        {
            sb.Append("<div class='caption'>");
            // The caption is written without HTML encoding; every caller passes fixed literal
            // text.
            sb.Append(caption);
            sb.AppendLine("</div>");
        }

        /// <summary>
        /// This method generates Html for the ePrescribing Download Status.
        /// </summary>
        /// <returns>none, update lastSuccessfulePrescribeDownloadStatus member</returns>
        protected void GenerateePrescribeDownloadStatus()
        {
            var sb = new StringBuilder();
            GenerateCaption(sb, "eRx Download Status");
            sb.Append("<table border='0' width='100%'>").AppendLine();

            // The primary insurance row is looked up by the visit's AccountUid. When none is
            // found, both status lines show N/A.
            var vpi = visitNote.ObjectContext.GetLocalObject<ViewPrimaryInsurance>(new object[] { visitNote.Visit.AccountUid });
            GenerateeRxMedicationEligibilityDownloadStatus(vpi, sb);
            GenerateeRxMedicationHistoryDownloadStatus(vpi, sb);

            sb.AppendLine("</table>");
            lastSuccessfulePrescribeDownloadStatus = sb.ToString();
        }

        private static string HtmlText(string value)
        {
            // Null and empty strings are returned unchanged; a null then formats as empty text in
            // AppendFormat.
            return string.IsNullOrEmpty(value) ? value : new HtmlWriter().HTMLEncode(value);
        }

        private IVisitNote getVisitNote(UserControl parentControl)
        {
            IVisitNote retValue = null;
            // The visit note comes from the FNC parent when there is one, otherwise from a
            // FormMessage that is the form or the control's Tag. As a side effect, this sets
            // enforceVisitSecurity, which stays false on both message paths.
            if (fncParent != null)
            {
                retValue = fncParent.VisitNote;
                enforceVisitSecurity = fncParent.EnforceVisitSecurity;
            }
            // from IM2, we call from the message
            else if (parentForm is FormMessage)
            {
                retValue = (parentForm as FormMessage).VisitNote;
                fncParent = null;
                enforceVisitSecurity = false;
            }
            // for messages, the indicator is buried within the view
            else if (parentControl != null && parentControl.Tag is FormMessage)
            {
                retValue = (parentControl.Tag as FormMessage).VisitNote;
                fncParent = null;
                enforceVisitSecurity = false;
            }

            // Null when none of the three sources matches; later section builders dereference
            // visitNote without a check.
            return retValue;
        }

        private void GenerateeRxMedicationHistoryDownloadStatus(ViewPrimaryInsurance vpi, StringBuilder sb)
        {
            // Starting from false gives a whitesmoke row, and each status line resets its own
            // flag, so both eRx rows share that shade.
            var oddRow = false;
            GenerateRowHeader(sb, ref oddRow);

            string displayValue = "N/A";
            if (vpi != null)
            {
                // The "g" format gives the general short date and time in the current culture. N/A
                // is kept when no successful download date is recorded.
                if (vpi.LastSucceedeMedHXDownloadedDateNull.HasValue)
                    displayValue = vpi.LastSucceedeMedHXDownloadedDate.ToString("g");
            }

            sb.AppendFormat("<td bgcolor='{1}'>Last e-Med Hx: {0}</td>", displayValue, bgcolor);
            sb.AppendLine("</tr>");
        }

        private void GenerateeRxMedicationEligibilityDownloadStatus(ViewPrimaryInsurance vpi, StringBuilder sb)
        {
            var oddRow = false;
            GenerateRowHeader(sb, ref oddRow);

            string displayValue = "N/A";
            if (vpi != null)
            {
                // Same pattern as the medication history line, using the Rx benefits download
                // date. This line is emitted first in the eRx table.
                if (vpi.LastSucceedRXBenefitsDownloadedDateNull.HasValue)
                    displayValue = vpi.LastSucceedRXBenefitsDownloadedDate.ToString("g");
            }
            sb.AppendFormat("<td bgcolor='{1}'>Last Rx Benefits: {0}</td>", displayValue, bgcolor);
            sb.AppendLine("</tr>");
        }
    }
}
