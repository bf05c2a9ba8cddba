/*
 * Builds the HTML for an ePrescribe warning page and keeps the prescription state that the page
 * edits. GetHTML groups the parent control's prescription queue by transmission type and renders
 * one section per type, calling GeneratePrescriptionText for each row. Each row carries inline
 * script that calls the public methods below by name through cyviRix.ePrescribeWarning, so clicks
 * rewrite fields on the matching PrescriptionQueue item in place. The prescription list, the
 * notification phone number and the send flag live on the parent control. The SMS verified and
 * rejected lists and the change flag live on this instance. GetHTML seeds the phone number and the
 * verified list, so it must run before the page script calls PhoneNumberChange or
 * PhoneNumberVerified.
 */
using System;
using System.Collections.Generic;
using System.Text;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmForms;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using cyviRix.Prm.Client.UI.Report;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UtilityLibrary;

using System.Windows.Forms;
using System.Web;
using System.Collections;
using System.Windows;
using System.Linq;

using AppService.Core.Models.Medication;
using AppService.Core.Models.ClinicalInformation;

using Neo.Core;

using cyviRix.Framework;
using cyviRix.EPCS;

using cyviRix.FrameworkBO.Interface;
using cyviRix.FrameworkBO.Services.DrFirst;

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// Every per-prescription handler finds its item by the uid string that the markup embeds. A
    /// uid that is not in the list is ignored. A string that is not a GUID makes the Guid
    /// constructor throw a FormatException before the search starts.
    /// </summary>
    public class ePrescribeWarning:ExternalHandler
    {
        /// <summary>
        /// Only PhoneNumberChange uses this service, to ask whether a ten-digit number can receive
        /// text messages. Both constructors resolve it from the application's dependency service.
        /// </summary>
        readonly IPatientRxNotificationService _patientRxNotificationService;
        /// <summary>
        /// PhoneNumberChange sets this to true when the stored number changes or a new number is
        /// checked. The page script reads it after each keyup or blur, resets it to false, and only
        /// then refreshes the checkbox and the invalid-number notice.
        /// </summary>
        public bool PatientRxNotificationSMSChangeTriggered = false;
        /// <summary>
        /// Holds ten-digit numbers known to accept SMS: the starting number that GetHTML adds, plus
        /// the numbers the service returns. It is never cleared, so a number stays verified for the
        /// life of this instance.
        /// </summary>
        public List<string> PatientRxNotificationPhoneNumberVerifiedList = new List<string>();
        /// <summary>
        /// Holds ten-digit numbers that failed the SMS check. Together with the verified list it
        /// works as a cache, so PhoneNumberChange calls the service at most once per distinct
        /// number.
        /// </summary>
        public List<string> PatientRxNotificationPhoneNumberRejectedList = new List<string>();
        /// <summary>
        /// Passes the data-object form to the base handler. The state itself comes from the parent
        /// of the parent control, through the properties at the end of the class.
        /// </summary>
        public ePrescribeWarning(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            _patientRxNotificationService = PrmApplication.ApplicationContext.DependencyService.GetInstance<IPatientRxNotificationService>();
        }

        /// <summary>
        /// This overload gives the base class only the control. The PrmForm argument is not passed
        /// on or stored.
        /// </summary>
        public ePrescribeWarning(PrmForm parentForm, UserControl parentControl)
            : base(parentControl)
        {
            _patientRxNotificationService = PrmApplication.ApplicationContext.DependencyService.GetInstance<IPatientRxNotificationService>();
        }

        /// <summary>
        /// Returns the number of the first Queue or EPCS prescription, in list order, that has
        /// notifications active and a non-empty number. It returns null when no such item exists.
        /// Active items of other transmission types are skipped.
        /// </summary>
        string GetStartingPatientRxNotificationPhoneNumber(List<PrescriptionQueue> prescriptionList)
        {
            foreach (PrescriptionQueue item in prescriptionList)
            {
                // Only ePrescribe and EPCS rows can carry a patient text notification. Every other
                // type falls through the switch and is not looked at.
                switch (item.PrescriptionTransmissionType)
                {
                    case PrescriptionTransmissionTypeEnum.Queue:
                    case PrescriptionTransmissionTypeEnum.EPCS:
                        if (item.PatientRxNotificationIsActive && !string.IsNullOrEmpty(item.PatientRxNotificationPhoneNumber))
                        {
                            return item.PatientRxNotificationPhoneNumber;
                        }
                        break;
                }
            }

            return null;
        }

        /// Display generated HTML
        public string GetHTML()
        {
            // These are per-type tallies. Each non-zero count opens its own section below, and its
            // number appears in that section's header.
            int ePrescribeCount = 0;
            int faxCount = 0;
            int printCount = 0;
            int printFaxCount = 0;
            int epcsCount = 0;
            int epcsOnHoldCount = 0;

            // Each prescription increments exactly one counter. A transmission type outside these
            // six cases is counted nowhere and gets no row in any section.
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                switch (item.PrescriptionTransmissionType)
                {
                    case PrescriptionTransmissionTypeEnum.Fax:
                        faxCount++;
                        break;
                    case PrescriptionTransmissionTypeEnum.Queue:
                        ePrescribeCount++;
                        break;
                    case PrescriptionTransmissionTypeEnum.PrintFax:
                        printFaxCount++;
                        break;
                    case PrescriptionTransmissionTypeEnum.Print:
                        printCount++;
                        break;
                    case PrescriptionTransmissionTypeEnum.EPCSNotQueued:
                        epcsOnHoldCount++;
                        break;
                    case PrescriptionTransmissionTypeEnum.EPCS:
                        epcsCount++;
                        break;
                }
            }

            // The outer table is the single container for the whole page. Every section appends
            // rows whose cell spans 8 columns to match the 7 cells of a prescription row.
            StringBuilder s = new StringBuilder();
            s.AppendLine("<div class='caption'>ePrescribe Warning Prescription List</div>");
            s.Append("<table border='0' width='100%'>");

            #region AppriseSMS
            // The text-message block appears only when at least one ePrescribe or EPCS
            // prescription is queued. Fax-only and print-only lists never show it.
            if (epcsCount > 0 || ePrescribeCount > 0)
            {
                bool atLeastOnePatientRxNotificationIsActive = false;
                // This loop looks only at the active flag. An active item with a blank number
                // still shows the block, but with the send box unchecked and disabled, so the user
                // can type a number.
                foreach (PrescriptionQueue item in PrescriptionList)
                {
                    switch (item.PrescriptionTransmissionType)
                    {
                        case PrescriptionTransmissionTypeEnum.Queue:
                        case PrescriptionTransmissionTypeEnum.EPCS:
                            if (item.PatientRxNotificationIsActive)
                            {
                                atLeastOnePatientRxNotificationIsActive = true;
                            }
                            break;
                    }
                }
                if (atLeastOnePatientRxNotificationIsActive)
                {
                    //reject/uncheck everything if it's blank
                    PatientRxNotificationPhoneNumber = GetStartingPatientRxNotificationPhoneNumber(PrescriptionList);
                    // Each call recomputes the number and the send flag on the parent control from
                    // the prescription list. This replaces any number that PhoneNumberChange
                    // stored before the render.
                    SendPatientRxNotification = !string.IsNullOrEmpty(PatientRxNotificationPhoneNumber);

                    if (!string.IsNullOrEmpty(PatientRxNotificationPhoneNumber))
                    {
                        // The starting number is marked verified without a service call.
                        // PhoneNumberVerified then returns true for it, and PhoneNumberChange
                        // never queries the service for it.
                        PatientRxNotificationPhoneNumberVerifiedList.Add(PatientRxNotificationPhoneNumber);
                    }
                    s.Append("<tr>");
                    s.Append("<td colspan='8'>");
                    s.Append("<table class='std' cellpadding='0' cellspacing='0' width='100%'><tr height='26'><td><b>");
                    // All three conditionals test the same thing. With a starting number the box
                    // is rendered checked. With none, it is rendered unchecked, readonly and
                    // disabled, so it matches the false SendPatientRxNotification set above. Its
                    // click handler copies the checked state back into SendPatientRxNotification.
                    s.Append("<input type='checkbox' id='smsFlag' name='smsFlag' " + (!string.IsNullOrEmpty(PatientRxNotificationPhoneNumber) ? " checked " : "") + (!string.IsNullOrEmpty(PatientRxNotificationPhoneNumber) ? "" : "readonly ") + (!string.IsNullOrEmpty(PatientRxNotificationPhoneNumber) ? "" : "disabled ") + "onclick='cyviRix.ePrescribeWarning.SendPatientRxNotification = this.checked;' />");
                    s.Append("To reduce Rx abandonment and provide supporting information, send text message to patient at:</b><br/>");
                    // The keyup and blur handlers call PhoneNumberChange and PhoneNumberVerified
                    // on this object through cyviRix.ePrescribeWarning. Renaming those members,
                    // IsPhoneEntryComplete or SendPatientRxNotification breaks the page. Only the
                    // keyup handler also sets SendPatientRxNotification.
                    s.Append("<input type='text' id='smsNumber' name='smsNumber' value='" + Uty.FormatAsPhone(PatientRxNotificationPhoneNumber) + "' title='Enter a phone number that can receive text messages.' " +
                        "onkeyup='{ var x = cyviRix.ePrescribeWarning.PhoneNumberChange(this.value); " +
                            "if (x && x != this.value) { this.value = x; } " +
                            "if (cyviRix.ePrescribeWarning.PatientRxNotificationSMSChangeTriggered) { " +
                                "cyviRix.ePrescribeWarning.PatientRxNotificationSMSChangeTriggered = false; " +
                                "if (cyviRix.ePrescribeWarning.PhoneNumberVerified()) { " +
                                    "document.getElementById(\"smsFlag\").disabled=false; document.getElementById(\"smsFlag\").readonly=false; document.getElementById(\"smsFlag\").checked=true; cyviRix.ePrescribeWarning.SendPatientRxNotification = true;" +
                                    "document.getElementById(\"smsFlag\").style.backgroundColor=\"white\";" +
                                    "document.getElementById(\"smsInvalid\").style.visibility=\"hidden\";" +
                                    "document.getElementById(\"smsInvalid\").style.display=\"none\";" +
                                "} else { " +
                                    "document.getElementById(\"smsFlag\").disabled=true; document.getElementById(\"smsFlag\").readonly=true; document.getElementById(\"smsFlag\").checked=false; cyviRix.ePrescribeWarning.SendPatientRxNotification = false;" +
                                    "document.getElementById(\"smsFlag\").style.backgroundColor=\"red\";" +
                                    "if (cyviRix.ePrescribeWarning.IsPhoneEntryComplete(x)) { " +
                                       "document.getElementById(\"smsInvalid\").style.visibility=\"visible\";" +
                                        "document.getElementById(\"smsInvalid\").style.display=\"inline-block\";" +
                                    "} else { " +
                                        "document.getElementById(\"smsInvalid\").style.visibility=\"hidden\";" +
                                        "document.getElementById(\"smsInvalid\").style.display=\"none\";" +
                                    "}" +
                                "} " +
                            "} " +
                        "}' " +
                        "onblur='{ var x = cyviRix.ePrescribeWarning.PhoneNumberChange(this.value); " +
                            "if (x && x != this.value) { this.value = x; } " +
                            "if (cyviRix.ePrescribeWarning.PatientRxNotificationSMSChangeTriggered) { " +
                                "cyviRix.ePrescribeWarning.PatientRxNotificationSMSChangeTriggered = false; " +
                                "if (cyviRix.ePrescribeWarning.PhoneNumberVerified()) { " +
                                    "document.getElementById(\"smsFlag\").disabled=false; document.getElementById(\"smsFlag\").readonly=false; document.getElementById(\"smsFlag\").checked=true; " +
                                    "document.getElementById(\"smsFlag\").style.backgroundColor=\"white\";" +
                                    "document.getElementById(\"smsInvalid\").style.visibility=\"hidden\";" +
                                    "document.getElementById(\"smsInvalid\").style.display=\"none\";" +
                                "} else { " +
                                    "document.getElementById(\"smsFlag\").disabled=true; document.getElementById(\"smsFlag\").readonly=true; document.getElementById(\"smsFlag\").checked=false; " +
                                    "document.getElementById(\"smsFlag\").style.backgroundColor=\"red\";" +
                                    "if (cyviRix.ePrescribeWarning.IsPhoneEntryComplete(x)) { " +
                                       "document.getElementById(\"smsInvalid\").style.visibility=\"visible\";" +
                                        "document.getElementById(\"smsInvalid\").style.display=\"inline-block\";" +
                                    "} else { " +
                                        "document.getElementById(\"smsInvalid\").style.visibility=\"hidden\";" +
                                        "document.getElementById(\"smsInvalid\").style.display=\"none\";" +
                                    "}" +
                                "} " +
                            "} " +
                        "}' " +
                        "size='16' />");
                    // The notice starts hidden through visibility only. The input handlers set
                    // visibility and display together, showing it for a complete but unverified
                    // number and hiding it while the entry is still too short.
                    s.Append("<span id='smsInvalid' name='smsInvalid' style='visibility:hidden'><font color='red'><b>Phone number cannot receive text messages</b></font></span>");
                    s.Append("</td></tr></table><br/>");
                    s.Append("</td>");
                    s.Append("</tr>");
                }
            }
            #endregion AppriseSMS

            // These workflow statuses fill the Do Not Send reason dropdown of every row. When the
            // list stays empty, GeneratePrescriptionText leaves out the whole Do Not Send block.
            List<ListRxWorkflowStatus> rxwl = new List<ListRxWorkflowStatus>();
            if (PrescriptionList.Count > 0)
            {
                // The query borrows the data context of the first prescription, so it runs only
                // when the list has an item. The filter keeps a status that is active or is not
                // user-defined, so a built-in status stays listed even when it is inactive.
                IEntityObjectList<ListRxWorkflowStatus> rxwsl = new ListRxWorkflowStatusFactory(PrescriptionList[0].RelVisitMedication.Context).Find("Inactive = 0  OR UserDefined != 1");
                // Sorting by name here fixes the option order that every row's dropdown shows.
                rxwsl.Sort("Name", SortDirection.Ascending);
                foreach (ListRxWorkflowStatus rws in rxwsl)
                {
                    rxwl.Add(rws);
                }
            }

            // An empty queue still returns a complete table containing only this message. All of
            // the count checks below are zero in that case, so nothing else is added.
            if (PrescriptionList.Count == 0)
            {
                s.Append("<tr>");
                s.Append("<td colspan='8'>");
                s.Append("<table class='blueHeader std' cellpadding='0' cellspacing='0' width='100%'><tr height='26'><td><b>");
                s.Append("NO prescriptions queued for transmission to pharmacy clearinghouse");
                s.Append("</b></td></tr></table>");
                s.Append("</td>");
                s.Append("</tr>");
            }

            #region EPCS

            // Sections always appear in this order: EPCS, EPCS on hold, ePrescribe, fax, print,
            // and print-for-fax. Within a section, rows keep the order of the prescription list.
            if (epcsCount > 0)
            {
                s.Append("<tr>");
                s.Append("<td colspan='8'>");
                s.Append("<table class='blueHeader std' cellpadding='0' cellspacing='0' width='100%'><tr height='26'><td><b>");
                s.Append(epcsCount.ToString());
                s.Append(" prescription(s) queued for Controlled Substances ePrescribing");
                s.Append("</b></td></tr></table>");
                s.Append("</td>");
                s.Append("</tr>");

                // Shading restarts for each section. Three EPCS rows get whitesmoke, cornsilk,
                // whitesmoke. The first row of the next section is whitesmoke again.
                bool lightOn = true;
                foreach(PrescriptionQueue pq in PrescriptionList)
                {
                    if (pq.PrescriptionTransmissionType == PrescriptionTransmissionTypeEnum.EPCS)
                    {
                        // The false argument keeps the red status line off queued rows. Only the
                        // print and print-for-fax sections pass true.
                        s.Append(GeneratePrescriptionText(pq, lightOn ? "bgcolor='whitesmoke'":"bgcolor='cornsilk'", false, rxwl));
                        lightOn = !lightOn;
                    }
                }
                // Without Gold, a single signature block from the signer object follows all EPCS
                // rows, wired to cyviRix.ePrescribeWarning.EPCSNet. With Gold, each row instead
                // carries the mark-ready box that GenerateMarkReadyHTML builds.
                if (!IsEPCSGoldEnabled)
                {
                    s.Append("<tr class='caption' valign='top'>");
                    s.Append("<td colspan='8' class='std'>");
                    s.Append(EPCSNet.GenerateSignatureHTML("cyviRix.ePrescribeWarning.EPCSNet"));
                    s.Append("</td>");
                    s.Append("</tr>");
                    s.Append("<tr><td colspan='8'>&nbsp;</td></tr>");
                }
            }

            // On-hold rows are listed apart from queued EPCS rows and get no signature block.
            // Their only transmission choice is the Print box that GeneratePrescriptionText adds
            // for EPCSNotQueued.
            if (epcsOnHoldCount > 0)
            {
                s.Append("<tr>");
                s.Append("<td colspan='8'>");
                s.Append("<table class='blueHeader std' cellpadding='0' cellspacing='0' width='100%'><tr height='26'><td><b>");
                s.Append(epcsOnHoldCount.ToString());
                s.Append(" prescription(s) NOT queued for Controlled Substances ePrescribing - On Hold awaiting another Provider Signature");
                s.Append("</b></td></tr></table>");
                s.Append("</td>");
                s.Append("</tr>");

                bool lightOn = true;
                foreach (PrescriptionQueue pq in PrescriptionList)
                {
                    if (pq.PrescriptionTransmissionType == PrescriptionTransmissionTypeEnum.EPCSNotQueued)
                    {
                        s.Append(GeneratePrescriptionText(pq, lightOn ? "bgcolor='whitesmoke'" : "bgcolor='cornsilk'", false, rxwl));
                        lightOn = !lightOn;
                    }
                }
            }

            #endregion EPCS

            // These rows render a checked, disabled ePrescribe box. The user can only divert them
            // through Do Not Send, and only when workflow statuses exist.
            if (ePrescribeCount > 0)
            {
                s.Append("<tr>");
                s.Append("<td colspan='8'>");
                s.Append("<table class='blueHeader std' cellpadding='0' cellspacing='0' width='100%'><tr height='26'><td><b>");
                s.Append(ePrescribeCount.ToString());
                s.Append(" prescription(s) queued for ePrescribing");
                s.Append("</b></td></tr></table>");
                s.Append("</td>");
                s.Append("</tr>");

                bool lightOn = true;
                foreach (PrescriptionQueue pq in PrescriptionList)
                {
                    if (pq.PrescriptionTransmissionType == PrescriptionTransmissionTypeEnum.Queue)
                    {
                        s.Append(GeneratePrescriptionText(pq, lightOn ? "bgcolor='whitesmoke'" : "bgcolor='cornsilk'", false, rxwl));
                        lightOn = !lightOn;
                    }
                }
            }
            // Fax rows render like ePrescribe rows, with a checked, disabled Fax box.
            if (faxCount > 0)
            {
                s.Append("<tr>");
                s.Append("<td colspan='8'>");
                s.Append("<table class='blueHeader std' cellpadding='0' cellspacing='0' width='100%'><tr height='26'><td><b>");
                s.Append(faxCount.ToString());
                s.Append(" prescription(s) queued for faxing");
                s.Append("</b></td></tr></table>");
                s.Append("</td>");
                s.Append("</tr>");

                bool lightOn = true;
                foreach (PrescriptionQueue pq in PrescriptionList)
                {
                    if (pq.PrescriptionTransmissionType == PrescriptionTransmissionTypeEnum.Fax)
                    {
                        s.Append(GeneratePrescriptionText(pq, lightOn ? "bgcolor='whitesmoke'" : "bgcolor='cornsilk'", false, rxwl));
                        lightOn = !lightOn;
                    }
                }
            }

            // Print rows pass true, so each row is preceded by its eRx status in red. An EPCS item
            // switched to Print by a click handler lands in this section on the next render.
            if (printCount > 0)
            {
                s.Append("<tr>");
                s.Append("<td colspan='8'>");
                s.Append("<p/><table class='blueHeader' cellpadding='0' cellspacing='0' width='100%'><tr height='26'><td><b>");
                s.Append(printCount.ToString());
                s.Append("  prescription(s) NOT set for ePrescribing");
                s.Append("</b></td></tr></table>");
                s.Append("</td>");
                s.Append("</tr>");

                bool lightOn = true;
                foreach (PrescriptionQueue pq in PrescriptionList)
                {
                    if (pq.PrescriptionTransmissionType == PrescriptionTransmissionTypeEnum.Print)
                    {
                        s.Append(GeneratePrescriptionText(pq, lightOn ? "bgcolor='whitesmoke'" : "bgcolor='cornsilk'", true, rxwl));
                        lightOn = !lightOn;
                    }
                }
            }
            // Print-for-fax rows also show their status line. Their transmission box reads Print,
            // the same as in the print section.
            if (printFaxCount > 0)
            {
                s.Append("<tr>");
                s.Append("<td colspan='8'>");
                s.Append("<p/><table class='blueHeader' cellpadding='0' cellspacing='0' width='100%'><tr height='26'><td><b>");
                s.Append(printFaxCount.ToString());
                s.Append("  prescription(s) NOT set for faxing");
                s.Append("</b></td></tr></table>");
                s.Append("</td>");
                s.Append("</tr>");

                bool lightOn = true;
                foreach (PrescriptionQueue pq in PrescriptionList)
                {
                    if (pq.PrescriptionTransmissionType == PrescriptionTransmissionTypeEnum.PrintFax)
                    {
                        s.Append(GeneratePrescriptionText(pq, lightOn ? "bgcolor='whitesmoke'" : "bgcolor='cornsilk'", true, rxwl));
                        lightOn = !lightOn;
                    }
                }
            }
            s.Append("</table>");

            // Returns markup only. Apart from the phone number, the send flag and the verified
            // list set in the SMS block, GetHTML changes no state.
            return s.ToString();
        }

        /// <summary>
        /// Builds the rows for one prescription: optional status, warning and info lines, then a
        /// nested table. The nested table holds the details, the transmission and workflow
        /// controls, pharmacy, provider and patient columns, and optional notes and diagnosis rows.
        /// Element ids are suffixed with the prescription uid, so each row's script touches only
        /// its own controls.
        /// </summary>
        private string GeneratePrescriptionText(PrescriptionQueue pq, string sStyle, bool bDisplayStatus, List<ListRxWorkflowStatus> rxwl)
        {
            StringBuilder s = new StringBuilder();
            if (bDisplayStatus)
            {
                s.Append("<tr class='caption' valign='top'><td colspan='8' class='std'><font color='red'>");
                s.Append(pq.eRxStatusName);
                s.Append("</font></td></tr>");
            }
            // C# concatenation treats null strings as empty, so the row appears only when at least
            // one of the four warning parts has text. With all four null the test sees "" and
            // skips the row.
            if (!string.IsNullOrEmpty(pq.NotesMoveWarningString + pq.NotesFreeWarningString + pq.DefaultDxWarningString + pq.WarningString))
            {
                s.Append("<tr class='caption' valign='top'><td colspan='8' class='std'><font color='red'>");
                // The id WarningText_ plus uid is the element that the UOM, notes and diagnosis
                // scripts rewrite. Its starting text is "Warning: " followed by the four parts, in
                // this order.
                s.Append("<span id='WarningText_" + pq.RelVisitMedicationUid + "' name='qtyUomText_" + pq.RelVisitMedicationUid + "' >Warning: " + pq.NotesMoveWarningString + pq.NotesFreeWarningString + pq.DefaultDxWarningString + pq.WarningString + "</span>");
                s.Append("</font></td></tr>");
            }
            if (!string.IsNullOrEmpty(pq.InfoString))
            {
                s.Append("<tr class='caption' valign='top'><td colspan='8' class='std'><font color='blue'>");
                s.Append(pq.InfoString);
                s.Append("</font></td></tr>");
            }

            s.Append("<tr>");
            s.Append("<td>");
            s.Append("<table ");
            // A null style renders the table without a background color. GetHTML always passes one
            // of the two bgcolor strings.
            if (sStyle != null)
            {
                s.Append(sStyle);
            }
            s.Append(" style='border-top: 1px solid;' cellpadding='1' cellspacing='1' width='100%'>");

            s.Append("<tr class='std'><td colspan='8'>");
            // Each detail line is followed by a break so that the lines stack in a single cell.
            foreach (string s1 in pq.PrescriptionDetailList)
            {
                s.Append(s1);
                s.Append("<BR/>");
            }
            // This drops the break after the last detail line. With two lines the text ends in
            // "<BR/>", so 5 characters are cut. With an empty detail list it ends in the opening
            // td tag, so the count is 0 and nothing is removed.
            s.Remove(s.Length - 5, s.ToString().EndsWith("<BR/>") ? 5 : 0);
            s.Append("</td></tr>");

            s.Append("<tr class='std' valign='top'>");

            s.Append("<td nowrap class='std'>");
            // Dispense As Written is shown read-only. No handler changes it from this page.
            s.Append("<input type='checkbox' id='dawFlag_" + pq.RelVisitMedicationUid.ToString() + "' name='dawFlag_" + pq.RelVisitMedicationUid.ToString() + "'" + (pq.DispenseAsWritten ? " checked" : "") + " disabled>Dispense As Written<br/>");
            s.Append("<br/>");

            // The switch fills these values for the workflow script. printID names the row's
            // transmission box and signID the EPCS mark-ready box. bNotSignedNotQueued marks an
            // on-hold row. bNoSecondButton is true for single-box types, whose box may be
            // re-checked when the reason is cleared.
            string printID = string.Empty;
            string signID = string.Empty;
            bool bNotSignedNotQueued = false;
            bool bNoSecondButton = true;
            switch (pq.PrescriptionTransmissionType)
            {
                case PrescriptionTransmissionTypeEnum.EPCSNotQueued:
                    // Ticking Print on an on-hold row first resets the reason dropdown and clears
                    // Do Not Send, both on the page and through the server calls. It then switches
                    // the item to Print. Unticking only switches it back to EPCSNotQueued.
                    s.Append("<input type='checkbox' id='printHoldEPCSFlag_" + pq.RelVisitMedicationUid.ToString()
                        + "' name='rxFlag_" + pq.RelVisitMedicationUid.ToString()
                        + "'  onclick='{ if (this.checked) { if (document.getElementById(\"rxWorkflowStatus_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"rxWorkflowStatus_" + pq.RelVisitMedicationUid.ToString() + "\").selectedIndex = 0; cyviRix.ePrescribeWarning.SelectRxWorkflowStatus(\"" + pq.RelVisitMedicationUid.ToString() + "\", \"" + Guid.Empty.ToString() + "\"); document.getElementById(\"rxWorkflowStatusChecked_" + pq.RelVisitMedicationUid.ToString() + "\").checked = false; cyviRix.ePrescribeWarning.ClickCheckBoxRxWorkflowStatus(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); } } cyviRix.ePrescribeWarning.ClickCheckBoxPrintHoldEPCS(\"" + pq.RelVisitMedicationUid.ToString()
                        + "\", this.checked); } '>Print (instead of ePrescribe)<br/>");

                    printID = "printHoldEPCSFlag_" + pq.RelVisitMedicationUid.ToString();
                    bNotSignedNotQueued = true;
                    bNoSecondButton = false;
                    break;
                case PrescriptionTransmissionTypeEnum.EPCS:
                    // Gold rows get this class's own mark-ready markup. Otherwise the signer
                    // object supplies it, and mark-ready calls are routed through
                    // cyviRix.ePrescribeWarning.EPCSNet.
                    if(IsEPCSGoldEnabled)
                    {
                        s.Append(GenerateMarkReadyHTML("cyviRix.ePrescribeWarning.ClickCheckBoxMarkReadyEPCS", "cyviRix.ePrescribeWarning.ClickCheckBoxPrintSignatureEPCS", "cyviRix.ePrescribeWarning.SelectRxWorkflowStatus", "cyviRix.ePrescribeWarning.ClickCheckBoxRxWorkflowStatus", pq));
                    }
                    else
                    {
                        s.Append(EPCSNet.GenerateMarkReadyHTML("cyviRix.ePrescribeWarning.EPCSNet", "cyviRix.ePrescribeWarning.ClickCheckBoxPrintSignatureEPCS", "cyviRix.ePrescribeWarning.SelectRxWorkflowStatus", "cyviRix.ePrescribeWarning.ClickCheckBoxRxWorkflowStatus", pq.RelVisitMedicationUid));
                    }
                    s.Append("<br/>");
                    // These ids must match the ones GenerateMarkReadyHTML and the signer markup
                    // render. The Do Not Send and reason scripts below look up and uncheck the
                    // boxes by these names.
                    printID = "printSignatureEPCSFlag_" + pq.RelVisitMedicationUid.ToString();
                    signID = "markReadyEPCSFlag_" + pq.RelVisitMedicationUid.ToString();
                    bNoSecondButton = false;
                    break;
                case PrescriptionTransmissionTypeEnum.Queue:
                    // The four single-box types below each render a checked, disabled box named
                    // rxFlag_ plus uid. Only the reason script can uncheck it, and only that
                    // script can restore it when the reason goes back to none.
                    s.Append("<input type='checkbox' id='eprescribeFlag_" + pq.RelVisitMedicationUid.ToString() + "' name='rxFlag_" + pq.RelVisitMedicationUid.ToString() + "' checked disabled>ePrescribe<br/>");
                    printID = "eprescribeFlag_" + pq.RelVisitMedicationUid.ToString();
                    break;
                case PrescriptionTransmissionTypeEnum.Fax:
                    s.Append("<input type='checkbox' id='faxFlag_" + pq.RelVisitMedicationUid.ToString() + "' name='rxFlag_" + pq.RelVisitMedicationUid.ToString() + "' checked disabled>Fax<br/>");
                    printID = "faxFlag_" + pq.RelVisitMedicationUid.ToString();
                    break;
                case PrescriptionTransmissionTypeEnum.PrintFax:
                    s.Append("<input type='checkbox' id='printFaxFlag_" + pq.RelVisitMedicationUid.ToString() + "' name='rxFlag_" + pq.RelVisitMedicationUid.ToString() + "' checked disabled>Print<br/>");
                    printID = "printFaxFlag_" + pq.RelVisitMedicationUid.ToString();
                    break;
                case PrescriptionTransmissionTypeEnum.Print:
                    s.Append("<input type='checkbox' id='printFlag_" + pq.RelVisitMedicationUid.ToString() + "' name='rxFlag_" + pq.RelVisitMedicationUid.ToString() + "' checked disabled>Print<br/>");
                    printID = "printFlag_" + pq.RelVisitMedicationUid.ToString();
                    break;
            }
            // One encoder serves every user-visible value that this method encodes: status names,
            // the hidden warning parts, pharmacy, provider and patient fields, notes and diagnosis
            // descriptions.
            var  hw = new HtmlWriter();
            if (rxwl.Count > 0)
            {
                // When workflow status is disabled for the row, the block is still rendered but
                // hidden. The ids it defines still exist for the print and mark-ready scripts that
                // reset them.
                s.Append("<div style='display:" + (pq.RxWorkflowStatusEnabled ? "inline" : "none") + "'><br/>");
                // Ticking Do Not Send unchecks the transmission box, clears mark-ready through the
                // Gold or signer call, and takes an on-hold row off Print. Unticking resets the
                // reason to its first option. In Gold mode it also re-ticks mark-ready and posts
                // true. In every case the handler ends by posting the new state.
                s.Append("<input type='checkbox' id='rxWorkflowStatusChecked_" + pq.RelVisitMedicationUid.ToString() + "' name='rxWorkflowStatusChecked_" + pq.RelVisitMedicationUid.ToString() + "' " + (pq.RxDoNotSend ? "checked " : "")
                    + "onclick='{if (!this.checked) { if (document.getElementById(\"rxWorkflowStatus_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"rxWorkflowStatus_" + pq.RelVisitMedicationUid.ToString() + "\").selectedIndex = 0; } if (document.getElementById(\"" + signID + "\")) { " + (IsEPCSGoldEnabled ? "document.getElementById(\"" + signID + "\").checked = true; cyviRix.ePrescribeWarning.ClickCheckBoxMarkReadyEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", true); " : "") + "} } " + (string.IsNullOrEmpty(printID) ? "" : "if (this.checked) { if (document.getElementById(\"" + printID + "\")) { document.getElementById(\"" + printID + "\").checked = false; } } ") + (string.IsNullOrEmpty(signID) ? "" : "if (this.checked) { if (document.getElementById(\"" + signID + "\")) { document.getElementById(\"" + signID + "\").checked = false; cyviRix.ePrescribeWarning.ClickCheckBoxPrintSignatureEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); " + (IsEPCSGoldEnabled ? "cyviRix.ePrescribeWarning.ClickCheckBoxMarkReadyEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); " : "cyviRix.ePrescribeWarning.EPCSNet.ClickCheckBoxMarkReadyEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); ") + "} } ") + (bNotSignedNotQueued ? "if (this.checked) { cyviRix.ePrescribeWarning.ClickCheckBoxPrintHoldEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); } " : "") + "cyviRix.ePrescribeWarning.ClickCheckBoxRxWorkflowStatus(\"" + pq.RelVisitMedicationUid.ToString() + "\", this.checked); } '>Do Not Send ");


                // Choosing a real reason ticks Do Not Send and posts true. Going back to the first
                // option unticks it and posts false, which on the server also clears the stored
                // reason.
                s.Append("<select id='rxWorkflowStatus_" + pq.RelVisitMedicationUid.ToString()
                    + "' name='rxWorkflowStatus_" + pq.RelVisitMedicationUid.ToString() + "' onclick='this.size=this.length;' onblur='this.size=1;' onchange='if (this.selectedIndex > 0) { if (document.getElementById(\"rxWorkflowStatusChecked_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"rxWorkflowStatusChecked_" + pq.RelVisitMedicationUid.ToString() + "\").checked = true; cyviRix.ePrescribeWarning.ClickCheckBoxRxWorkflowStatus(\"" + pq.RelVisitMedicationUid.ToString() + "\", true);} } else { if (document.getElementById(\"rxWorkflowStatusChecked_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"rxWorkflowStatusChecked_" + pq.RelVisitMedicationUid.ToString() + "\").checked = false; cyviRix.ePrescribeWarning.ClickCheckBoxRxWorkflowStatus(\"" + pq.RelVisitMedicationUid.ToString() + "\", false);} } ");
                // A real reason unchecks the transmission box. Clearing the reason re-checks it
                // only for the single-box types. On EPCS and on-hold rows the print box stays as
                // it was, because it is a user choice.
                s.Append(string.IsNullOrEmpty(printID) ? "" : "if (this.selectedIndex > 0) { if (document.getElementById(\"" + printID + "\")) { document.getElementById(\"" + printID + "\").checked = false; } } else { if (document.getElementById(\"" + printID + "\")) { " + (bNoSecondButton ? "document.getElementById(\"" + printID + "\").checked = true; " : "") + "} } ");
                // Picking a reason on an EPCS row clears both its print box and its mark-ready
                // box, on the page and on the server, so the item stays EPCS but is not marked
                // ready.
                s.Append(string.IsNullOrEmpty(signID) ? "" : "if (this.selectedIndex > 0) { if (document.getElementById(\"" + signID + "\")) { document.getElementById(\"" + signID + "\").checked = false; cyviRix.ePrescribeWarning.ClickCheckBoxPrintSignatureEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); " + (IsEPCSGoldEnabled ? "cyviRix.ePrescribeWarning.ClickCheckBoxMarkReadyEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); " : "cyviRix.ePrescribeWarning.EPCSNet.ClickCheckBoxMarkReadyEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); ") + "} } ");
                s.Append(bNotSignedNotQueued ? "if (this.selectedIndex > 0) { cyviRix.ePrescribeWarning.ClickCheckBoxPrintHoldEPCS(\"" + pq.RelVisitMedicationUid.ToString() + "\", false); } " : "");
                // The selected value is posted last, after the checkbox calls above. For the first
                // option this posts the empty string, which SelectRxWorkflowStatus stores as
                // Guid.Empty.
                s.Append("cyviRix.ePrescribeWarning.SelectRxWorkflowStatus(\"" + pq.RelVisitMedicationUid.ToString() + "\", this.value);' >");

                // The placeholder is selected when no reason is stored. Its empty value is what
                // the server maps back to Guid.Empty.
                s.Append("<option value='' " + (pq.RxWorkflowStatusUid == Guid.Empty ? " selected" : "") + "><font color='gray'>Select reason...</font></option>");
                foreach (ListRxWorkflowStatus item in rxwl)
                {
                    // Each option posts the status uid as a string, and the stored uid preselects
                    // its match. A null name renders as an empty label.
                    s.Append("<option value='" + item.RxWorkflowStatusUid.ToString() + "'" + (pq.RxWorkflowStatusUid == item.RxWorkflowStatusUid ? " selected" : "") + ">" + hw.HTMLEncode(item.Name ?? "") + "</option>");
                }
                s.Append("</select></div><br/>");
            }

            // These hidden spans hold the current text of each removable warning part. The UOM
            // scripts rebuild WarningText from them, and the notes and diagnosis handlers empty
            // their span so that the part stays out of later rebuilds.
            s.Append("<span id='notesMoveCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "' name='notesMoveCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "' style='visibility:hidden'>" + hw.HTMLEncode(pq.NotesMoveWarningString ?? "") + "</span>");
            s.Append("<span id='notesFreeCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "' name='notesFreeCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "' style='visibility:hidden'>" + hw.HTMLEncode(pq.NotesFreeWarningString ?? "") + "</span>");
            s.Append("<span id='defaultDxCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "' name='defaultDxCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "' style='visibility:hidden'>" + hw.HTMLEncode(pq.DefaultDxWarningString ?? "") + "</span>");

            // The unit block appears only when the quantity unit does not match. The select always
            // has exactly two options: the directions unit at index 0 and the default unit at
            // index 1.
            if (pq.MismatchQuom)
            {
                s.Append("<div style='display:" + (pq.MismatchQuom ? "inline" : "none") + "'><br/>");

                // The box starts checked when a unit is stored, because a null SelectedQuomUid
                // means the directions unit. Unticking selects index 0, shows SigQuom and appends
                // the not-fixed warning. Ticking selects index 1, shows DefaultQuom and appends
                // the fixed warning. A result of bare "Warning: " is blanked.
                s.Append("<input type='checkbox' id='UomDefaultChecked_" + pq.RelVisitMedicationUid.ToString() + "' name='UomDefaultChecked_" + pq.RelVisitMedicationUid.ToString() + "' " + (pq.SelectedQuomUid == null ? "" : "checked ") + (pq.AllowUnselectDefaultQuom ? "" : "disabled ")
                    + "onclick='{if (!this.checked) { if (document.getElementById(\"uomSelect_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"uomSelect_" + pq.RelVisitMedicationUid.ToString() + "\").selectedIndex = 0; } if (document.getElementById(\"qtyUomText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"qtyUomText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"" + pq.SigQuom + "\"; } if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"Warning: \" + document.getElementById(\"notesMoveCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + document.getElementById(\"notesFreeCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + document.getElementById(\"defaultDxCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + \"" + pq.WarningString_MismatchQuom_NotFixed + "\"; if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText === \"Warning: \" ) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; } } } else { if (document.getElementById(\"uomSelect_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"uomSelect_" + pq.RelVisitMedicationUid.ToString() + "\").selectedIndex = 1; } if (document.getElementById(\"qtyUomText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"qtyUomText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"" + pq.DefaultQuom + "\"; } if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"Warning: \" + document.getElementById(\"notesMoveCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + document.getElementById(\"notesFreeCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + document.getElementById(\"defaultDxCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + \"" + pq.WarningString_MismatchQuom_Fixed + "\"; if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText === \"Warning: \" ) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; } } } cyviRix.ePrescribeWarning.ClickCheckBoxUomDefault(\"" + pq.RelVisitMedicationUid.ToString() + "\", this.checked); } '><font color='blue'>Default UOM </font>");
                // This mirrors the checkbox logic. A selected index above 0 ticks the box and
                // posts through ClickCheckBoxUomDefault, then the final SelectUomDefault call
                // posts the chosen uid. Index 0 unticks the box and posts the directions unit,
                // which the server stores as null.
                s.Append("<select id='uomSelect_" + pq.RelVisitMedicationUid.ToString() + "' name='uomSelect_" + pq.RelVisitMedicationUid.ToString() + "' " + (pq.AllowUnselectDefaultQuom ? "" : "disabled ")
                    + "onclick='this.size=this.length;' onblur='this.size=1;' onchange='if (this.selectedIndex > 0) { if (document.getElementById(\"UomDefaultChecked_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"UomDefaultChecked_" + pq.RelVisitMedicationUid.ToString() + "\").checked = true; cyviRix.ePrescribeWarning.ClickCheckBoxUomDefault(\"" + pq.RelVisitMedicationUid.ToString() + "\", true);} if (document.getElementById(\"qtyUomText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"qtyUomText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"" + pq.DefaultQuom + "\"; } if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"Warning: \" + document.getElementById(\"notesMoveCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + document.getElementById(\"notesFreeCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + document.getElementById(\"defaultDxCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + \"" + pq.WarningString_MismatchQuom_Fixed + "\"; if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText === \"Warning: \" ) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; } } } else { if (document.getElementById(\"UomDefaultChecked_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"UomDefaultChecked_" + pq.RelVisitMedicationUid.ToString() + "\").checked = false; cyviRix.ePrescribeWarning.ClickCheckBoxUomDefault(\"" + pq.RelVisitMedicationUid.ToString() + "\", false);} if (document.getElementById(\"qtyUomText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"qtyUomText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"" + pq.SigQuom + "\"; } if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"Warning: \" + document.getElementById(\"notesMoveCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + document.getElementById(\"notesFreeCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + document.getElementById(\"defaultDxCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText + \"" + pq.WarningString_MismatchQuom_NotFixed + "\"; if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText === \"Warning: \" ) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; } } } cyviRix.ePrescribeWarning.SelectUomDefault(\"" + pq.RelVisitMedicationUid.ToString() + "\", this.value);' >");

                // Exactly one option is preselected. The directions unit is selected when nothing
                // is stored, and the default unit is selected otherwise.
                s.Append("<option value='" + pq.SigQuomUid + "'" + ((pq.SelectedQuomUid == null) ? " selected" : "") + ">" + pq.SigQuom + "</option>");
                s.Append("<option value='" + pq.DefaultQuomUid + "'" + ((pq.SelectedQuomUid == null) ? "" : " selected") + ">" + pq.DefaultQuom + "</option>");
                s.Append("</select></div><br/><br/>");
            }

            s.Append("</td>");

            // The three fixed-width spacers and the pharmacy, provider and patient columns, with
            // the control cell, make seven cells. This fits under the colspan of 8 used by the
            // full-width rows.
            s.Append("<td width='25%' class='std'>&nbsp; &nbsp; &nbsp;</td>");
            s.Append("<td nowrap class='std'>Pharmacy:<br/>");
            if (!string.IsNullOrEmpty(pq.PharmacyName))
            {
                s.Append("<b>" + hw.HTMLEncode(pq.PharmacyName) + "</b><br/>");
            }
            if (!string.IsNullOrEmpty(pq.PharmacyAddress))
            {
                // The value is encoded first, and only then are newlines turned into line breaks.
                // Otherwise the inserted tags would be escaped and show as text.
                s.Append(hw.HTMLEncode(pq.PharmacyAddress).Replace("\n", "<br/>") + "<br/>");
            }
            if (!string.IsNullOrEmpty(pq.PharmacyPhone))
            {
                s.Append(hw.HTMLEncode(pq.PharmacyPhone).Replace("\n", "<br/>"));
            }
            s.Append("</b></td>");

            s.Append("<td width='25%' class='std'>&nbsp; &nbsp; &nbsp;</td>");
            s.Append("<td nowrap class='std'>Provider:<br/>");
            if (!string.IsNullOrEmpty(pq.ProviderName))
            {
                s.Append("<b>" + hw.HTMLEncode(pq.ProviderName) + "</b><br/>");
            }
            if (!string.IsNullOrEmpty(pq.ProviderAddress))
            {
                s.Append(hw.HTMLEncode(pq.ProviderAddress).Replace("\n", "<br/>") + "<br/>");
            }
            if (!string.IsNullOrEmpty(pq.ProviderPhone))
            {
                s.Append(hw.HTMLEncode(pq.ProviderPhone).Replace("\n", "<br/>") + "<br/>");
            }
            // Prescriber identifiers are listed only when present, each on its own labeled line,
            // in the order SPI, DEA, NPI.
            if (!string.IsNullOrEmpty(pq.ProviderSPI))
            {
                s.Append("SPI: " + hw.HTMLEncode(pq.ProviderSPI) + "<br/>");
            }
            if (!string.IsNullOrEmpty(pq.ProviderDEA))
            {
                s.Append("DEA: " + hw.HTMLEncode(pq.ProviderDEA) + "<br/>");
            }
            if (!string.IsNullOrEmpty(pq.ProviderNPI))
            {
                s.Append("NPI: " + hw.HTMLEncode(pq.ProviderNPI) + "<br/>");
            }
            s.Append("</b></td>");

            s.Append("<td width='25%' class='std'>&nbsp; &nbsp; &nbsp;</td>");
            // The bold tag opens before the name check. When the name is empty, the address and
            // other lines below render bold as well.
            s.Append("<td nowrap class='std'>Patient:<br/><b>");
            if (!string.IsNullOrEmpty(pq.PatientName))
            {
                s.Append(hw.HTMLEncode(pq.PatientName) + "</b><br/>");
            }
            if (!string.IsNullOrEmpty(pq.PatientAddress))
            {
                s.Append(hw.HTMLEncode(pq.PatientAddress).Replace("\n", "<br/>") + "<br/>");
            }
            if (!string.IsNullOrEmpty(pq.PatientPhone))
            {
                s.Append(hw.HTMLEncode(pq.PatientPhone).Replace("\n", "<br/>") + "<br/>");
            }
            if (!string.IsNullOrEmpty(pq.PatientDOB))
            {
                s.Append("DOB: " + hw.HTMLEncode(pq.PatientDOB) + "<br/>");
            }
            if (!string.IsNullOrEmpty(pq.PatientDOB))
            {
                s.Append("Gender: " + hw.HTMLEncode(pq.PatientGender ?? "") + "<br/>");
            }
            if (!string.IsNullOrEmpty(pq.PatientSSN))
            {
                s.Append("SSN: " + hw.HTMLEncode(pq.PatientSSN) + "<br/>");
            }
            s.Append("</b></td>");

            s.Append("</tr>");

            // The row exists only while NotesMove is true, so its box always starts ticked. After
            // a click posts false, the next render omits the row.
            if (pq.NotesMove)
            {
                s.Append("<tr class='std'><td colspan='8'>");
                s.Append("<table ");
                if (sStyle != null)
                {
                    s.Append(sStyle);
                }
                s.Append(" cellpadding='0' cellspacing='0' width='100%'>");
                s.Append("<tr class='std'><td class='std' width='5%'>");

                // Every click, whether ticking or unticking, strips the encoded move warning from
                // WarningText and empties its hidden span. It then toggles between the moved-notes
                // and comment elements, shows or hides the moved text, and posts the new state.
                s.Append("<input type='checkbox' id='notesMoveChecked_" + pq.RelVisitMedicationUid.ToString() + "' name='notesMoveChecked_" + pq.RelVisitMedicationUid.ToString() + "' " + (pq.NotesMove ? "checked " : "") + "onclick='{if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText.replace(\"" + hw.HTMLEncode(pq.NotesMoveWarningString) + "\", \"\"); if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText === \"Warning: \" ) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; } } if (document.getElementById(\"notesMove_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"notesMove_" + pq.RelVisitMedicationUid.ToString() + "\").style.display = this.checked ? \"inline-block\" : \"none\"; } if (document.getElementById(\"notesComment_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"notesComment_" + pq.RelVisitMedicationUid.ToString() + "\").style.display = this.checked ? \"none\" : \"inline-block\"; } if (document.getElementById(\"notesMoveText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"notesMoveText_" + pq.RelVisitMedicationUid.ToString() + "\").style.visibility = this.checked ? \"visible\" : \"hidden\"; } document.getElementById(\"notesMoveCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; cyviRix.ePrescribeWarning.ClickCheckBoxNotesMove(\"" + pq.RelVisitMedicationUid.ToString() + "\", this.checked); } '><nobr><font color='blue'>Move to Patient Instructions &nbsp; &nbsp; &nbsp;</font></nobr></td>");
                s.Append("<td class='std' width='95%'><span id='notesMoveText_" + pq.RelVisitMedicationUid.ToString() + "' name='notesMoveText_" + pq.RelVisitMedicationUid.ToString() + "'>" + hw.HTMLEncode(pq.NotesMoveString) + "</span></td>");
                s.Append("</table><br/>");
                s.Append("</td>");
                s.Append("</tr>");
            }
            // Like the move row, this row is rendered only while NotesFree is true. The text shown
            // is the instruction being removed, struck through.
            if (pq.NotesFree)
            {
                s.Append("<tr class='std'><td colspan='8'>");
                s.Append("<table ");
                if (sStyle != null)
                {
                    s.Append(sStyle);
                }
                s.Append(" cellpadding='0' cellspacing='0' width='100%'>");
                s.Append("<tr class='std'><td class='std' width='5%'>");

                // This handler also strips its warning part on every click and blanks a bare
                // "Warning: ". It hides the comment element while the box is ticked and shows the
                // struck-out text only while the box is ticked.
                s.Append("<input type='checkbox' id='notesFreeChecked_" + pq.RelVisitMedicationUid.ToString() + "' name='notesFreeChecked_" + pq.RelVisitMedicationUid.ToString() + "' " + (pq.NotesFree ? "checked " : "") + "onclick='{if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText.replace(\"" + hw.HTMLEncode(pq.NotesFreeWarningString) + "\", \"\"); if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText === \"Warning: \" ) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; } } if (document.getElementById(\"notesComment_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"notesComment_" + pq.RelVisitMedicationUid.ToString() + "\").style.display = this.checked ? \"none\" : \"inline-block\"; } if (document.getElementById(\"notesFreeText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"notesFreeText_" + pq.RelVisitMedicationUid.ToString() + "\").style.visibility = this.checked ? \"visible\" : \"hidden\"; } document.getElementById(\"notesFreeCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; cyviRix.ePrescribeWarning.ClickCheckBoxNotesFree(\"" + pq.RelVisitMedicationUid.ToString() + "\", this.checked); } '><nobr><font color='blue'>Remove Instructions &nbsp; &nbsp; &nbsp;</font></nobr></td>");
                s.Append("<td class='std' width='95%'><span id='notesFreeText_" + pq.RelVisitMedicationUid.ToString() + "' name='notesFreeText_" + pq.RelVisitMedicationUid.ToString() + "' style='text-decoration:line-through'>" + hw.HTMLEncode(pq.NotesFreeString) + "</span></td>");
                s.Append("</table><br/>");
                s.Append("</td>");
                s.Append("</tr>");
            }
            // Rendered only while the default diagnosis is selected. Unticking posts false, so the
            // next render drops this block.
            if (pq.DefaultDxIsSelected)
            {
                s.Append("<tr class='std'><td colspan='8'>");
                s.Append("<table ");
                if (sStyle != null)
                {
                    s.Append(sStyle);
                }
                s.Append(" cellpadding='0' cellspacing='0' width='100%'>");
                s.Append("<tr class='std'><td class='std' width='5%'>");

                s.Append("<input type='checkbox' id='DxDefaultChecked_" + pq.RelVisitMedicationUid.ToString() + "' name='DxDefaultChecked_" + pq.RelVisitMedicationUid.ToString() + "' " + (pq.DefaultDxIsSelected ? "checked " : "") + "onclick='{if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\")) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText.replace(\"" + hw.HTMLEncode(pq.DefaultDxWarningString) + "\", \"\"); if (document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText === \"Warning: \" ) { document.getElementById(\"WarningText_" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; } } document.getElementById(\"defaultDxCurrentWarning" + pq.RelVisitMedicationUid.ToString() + "\").innerText = \"\"; cyviRix.ePrescribeWarning.ClickCheckBoxDxDefault(\"" + pq.RelVisitMedicationUid.ToString() + "\", this.checked); } '><nobr><font color='blue'>Default Dx &nbsp; &nbsp; &nbsp;</font></nobr></td>");

                // The post-increment makes the first diagnosis share the row with the checkbox
                // cell. With two codes, the first goes beside the box, and the second starts a new
                // row with a blank leading cell because dxCount was already 1.
                int dxCount = 0;
                foreach (var item in pq.DefaultDx)
                {
                    if (dxCount++ > 0) { s.Append("<tr class='std'><td class='std' width='5%'>&nbsp;</td>"); }
                    s.Append("<td class='std' width='95%'>" + item.Icd10Code + " - " + hw.HTMLEncode(item.Description) + "</td>");
                    s.Append("</tr>");
                }
                s.Append("</table><br/>");
                s.Append("</td>");
                s.Append("</tr>");            
            }

            // These close the nested table and the outer row and cell that were opened before the
            // detail lines.
            s.Append("</table>");
            s.Append("</td>");
            s.Append("</tr>");

            return s.ToString();
        }

        /// <summary>
        /// Renders the two EPCS Gold boxes for one prescription, a print box and a mark-ready box,
        /// which exclude each other. Handler names are passed in, so the markup calls whichever
        /// script object the caller names. GetHTML passes the cyviRix.ePrescribeWarning methods.
        /// </summary>
        public string GenerateMarkReadyHTML(string MarkReadyMethodName, string PrintMethodName, string RxWorkflowStatusMethodName, string ClickCheckBoxRxWorkflowStatusName, PrescriptionQueue pq)
        {
            Guid uid = pq.RelVisitMedicationUid;

            StringBuilder b = new StringBuilder();
            // The print box starts unchecked. Ticking it posts print, then clears mark-ready,
            // resets the reason to index 0 and posts Guid.Empty, and clears Do Not Send, both on
            // the page and on the server. Unticking only posts false.
            b.Append("<input type='checkbox' id='printSignatureEPCSFlag_" + uid.ToString()
                + "' name='rxFlag_" + uid.ToString()
                + "' onclick='" + PrintMethodName
                + "(\"" + uid.ToString()
                + "\", this.checked);if (this.checked) { document.getElementById(\"markReadyEPCSFlag_" + uid.ToString()
                + "\").checked = false; " + MarkReadyMethodName + "(\"" + uid.ToString()
                + "\", false); document.getElementById(\"rxWorkflowStatus_" + uid.ToString()
                + "\").selectedIndex = 0; " + RxWorkflowStatusMethodName + "(\"" + uid.ToString()
                + "\", \"" + System.Guid.Empty + "\"); document.getElementById(\"rxWorkflowStatusChecked_" + uid.ToString() + "\").checked = false; "
                + ClickCheckBoxRxWorkflowStatusName + "(\"" + uid.ToString()
                + "\", false); } '>");
            b.Append ("Print (instead of ePrescribe)<br/>");
            b.Append("<br/>");
            // Mark-ready starts checked unless the item is marked Do Not Send. Ticking it performs
            // the same resets as the print box, with the roles swapped.
            b.Append("<input type='checkbox' id='markReadyEPCSFlag_" + uid.ToString() + "' name='markReadyEPCSFlag_" + uid.ToString() + "' " + (!pq.RxDoNotSend ? "checked " : "")
                + "onclick='" + MarkReadyMethodName + "(\"" + uid.ToString()
                + "\", this.checked); if (this.checked) { document.getElementById(\"printSignatureEPCSFlag_" + uid.ToString()
                + "\").checked = false; "
                + PrintMethodName
                + "(\"" + uid.ToString()
                + "\", false); document.getElementById(\"rxWorkflowStatus_" + uid.ToString()
                + "\").selectedIndex = 0; " + RxWorkflowStatusMethodName + "(\"" + uid.ToString()
                + "\", \"" + System.Guid.Empty + "\"); document.getElementById(\"rxWorkflowStatusChecked_" + uid.ToString() + "\").checked = false; "
                + ClickCheckBoxRxWorkflowStatusName + "(\"" + uid.ToString()
                + "\", false); } '>");
            b.Append ("EPCS Gold ePrescribe");

            return b.ToString();
        }

        /// <summary>
        /// Moves an on-hold EPCS item between Print and EPCSNotQueued. Ticking also makes the
        /// parent control's print option visible. Unticking leaves that visibility as it is.
        /// </summary>
        public void ClickCheckBoxPrintHoldEPCS(string rvmUid, bool isChecked)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }

            // The type change moves the item to a different section of the next GetHTML output. A
            // ticked item appears under the print section with its status line.
            pq.PrescriptionTransmissionType = isChecked ? PrescriptionTransmissionTypeEnum.Print : PrescriptionTransmissionTypeEnum.EPCSNotQueued;

            if (isChecked)
            {
                ePrescribeWarningControl.SetPrintVisible();
            }
        }

        /// <summary>
        /// Same pattern as the hold handler, but unticking restores the item to EPCS, not to the
        /// on-hold type.
        /// </summary>
        public void ClickCheckBoxPrintSignatureEPCS(string rvmUid, bool isChecked)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }

            pq.PrescriptionTransmissionType = isChecked ? PrescriptionTransmissionTypeEnum.Print : PrescriptionTransmissionTypeEnum.EPCS;

            if (isChecked)
            {
                ePrescribeWarningControl.SetPrintVisible();
            }
        }

        /// <summary>
        /// Stores only the Gold mark-ready flag. The transmission type stays EPCS either way.
        /// </summary>
        public void ClickCheckBoxMarkReadyEPCS(string rvmUid, bool isChecked)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }

            pq.IsEPCSGoldMarkReady = isChecked;
        }

        public void SelectRxWorkflowStatus(string rvmUid, string rxWorkflowStatusUid)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }

            // An empty or null value clears the reason to Guid.Empty. Any other value must parse
            // as a GUID, or Guid.Parse throws a FormatException.
            pq.RxWorkflowStatusUid = (rxWorkflowStatusUid != null && rxWorkflowStatusUid != "") ? Guid.Parse(rxWorkflowStatusUid) : Guid.Empty;
        }

        public void ClickCheckBoxRxWorkflowStatus(string rvmUid, bool isChecked)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }

            // Ticking keeps any reason already stored. Unticking also clears the reason by passing
            // the empty GUID's string, which parses back to Guid.Empty.
            pq.RxDoNotSend = isChecked;
            if (!isChecked)
            {
                SelectRxWorkflowStatus(rvmUid, Guid.Empty.ToString());
            }
        }

        /// <summary>
        /// An empty or null value, or the directions unit, makes SelectedQuomUid null, which the
        /// markup treats as the directions unit.
        /// </summary>
        public void SelectUomDefault(string rvmUid, string uomUid)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }

            // A value equal to the directions unit's uid is stored as null. Any other non-empty
            // GUID is stored as is, so the default unit's uid ends up in SelectedQuomUid.
            pq.SelectedQuomUid = (uomUid != null && uomUid != "" && Guid.Parse(uomUid) != pq.SigQuomUid) ? Guid.Parse(uomUid) : (Guid?)null;
        }

        /// <summary>
        /// Ticking stores the default unit's uid through SelectUomDefault, so the next render shows
        /// the box ticked and index 1 selected.
        /// </summary>
        public void ClickCheckBoxUomDefault(string rvmUid, bool isChecked)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }
            // Unticking passes the directions unit, which is stored as null, so the next render
            // leaves the Default UOM box unticked.
            SelectUomDefault(rvmUid, isChecked ? pq.DefaultQuomUid.ToString() : pq.SigQuomUid.ToString());
        }

        /// <summary>
        /// Posts the default-diagnosis choice. Because GeneratePrescriptionText renders the block
        /// only while this is true, unticking removes the block on the next render.
        /// </summary>
        public void ClickCheckBoxDxDefault(string rvmUid, bool isChecked)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }
            pq.DefaultDxIsSelected = isChecked;
        }

        /// <summary>
        /// Posts the move-to-patient-instructions choice. The flag both drives the item and gates
        /// whether the next render shows the move row.
        /// </summary>
        public void ClickCheckBoxNotesMove(string rvmUid, bool isChecked)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }
            pq.NotesMove = isChecked;
        }

        /// <summary>
        /// Posts the remove-instructions choice. As with the other notes flag, false hides the row
        /// on later renders.
        /// </summary>
        public void ClickCheckBoxNotesFree(string rvmUid, bool isChecked)
        {
            PrescriptionQueue pq = null;
            Guid localRvmUid = new Guid(rvmUid);
            foreach (PrescriptionQueue item in PrescriptionList)
            {
                if (item.RelVisitMedicationUid == localRvmUid)
                {
                    pq = item;
                    break;
                }
            }
            if (pq == null)
            {
                return;
            }
            pq.NotesFree = isChecked;
        }

        /// <summary>
        /// All shared state goes through the parent of the parent control. If that parent is not a
        /// ControlePrescribeWarning, the cast throws InvalidCastException on first use.
        /// </summary>
        ControlePrescribeWarning ePrescribeWarningControl { get { return (ControlePrescribeWarning)ParentControl.Parent; } }
        /// <summary>
        /// The list is read from the control on every access, so handlers mutate the same
        /// PrescriptionQueue objects that the next GetHTML renders.
        /// </summary>
        List<PrescriptionQueue> PrescriptionList { get { return ePrescribeWarningControl.PrescriptionList; } }
        public EPCSNetMedication EPCSNet { get { return ePrescribeWarningControl.EPCSNetSigner; } }
        public bool IsEPCSGoldEnabled { get { return ePrescribeWarningControl.IsEPCSGoldEnabled; } }
        /// <summary>
        /// The number lives on the parent control, so values set by GetHTML and PhoneNumberChange
        /// are visible wherever the control reads it.
        /// </summary>
        public string PatientRxNotificationPhoneNumber { get { return ePrescribeWarningControl.PatientRxNotificationPhoneNumber; }
            set { ePrescribeWarningControl.PatientRxNotificationPhoneNumber=value; }
        }

        public bool SendPatientRxNotification { get { return ePrescribeWarningControl.SendPatientRxNotification; }
            set { ePrescribeWarningControl.SendPatientRxNotification = value; }
        }

        /// <summary>
        /// Returns true when the entry is at least 10 characters long and contains at least 10
        /// digits. The page script uses it to decide whether to show the invalid-number notice.
        /// </summary>
        public bool IsPhoneEntryComplete(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return false;
            }

            string mobilePhoneDigits = "";
            // The length check runs before the digit count. "555-0102" fails at 8 characters.
            // "555-010-20" passes the length check but has only 8 digits, so it still fails.
            if (phoneNumber.Length < 10)
            {
                return false;
            }
            for (int i = 0; i < phoneNumber.Length; i++)
            {
                if (char.IsNumber(phoneNumber[i]) == true)
                {
                    mobilePhoneDigits += phoneNumber[i];
                }
            }

            if (mobilePhoneDigits.Length < 10)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Normalizes the typed number, checks it for SMS capability once, and stores it only when
        /// verified. It returns the formatted number for the script to write back into the field.
        /// Short or digit-poor input is returned unchanged, and the stored number stays null.
        /// </summary>
        public string PhoneNumberChange(string phoneNumber)
        {
            // The starting value is kept for the finally block, which compares the stored number
            // against it on every exit path, including the early returns.
            string incomingPatientRxNotificationPhoneNumber = PatientRxNotificationPhoneNumber;
            try
            {
                // Clearing first means every exit except the verified path leaves no stored
                // number, so PhoneNumberVerified then returns false.
                PatientRxNotificationPhoneNumber = null;
                if (phoneNumber == null)
                {
                    return phoneNumber;
                }

                string mobilePhoneDigits = "";
                if (phoneNumber.Length < 10)
                {
                    return phoneNumber;
                }
                for (int i = 0; i < phoneNumber.Length; i++)
                {
                    if (char.IsNumber(phoneNumber[i]) == true)
                    {
                        mobilePhoneDigits += phoneNumber[i];
                    }
                }

                if (mobilePhoneDigits.Length < 10)
                {
                    return phoneNumber;
                }

                // Extra digits are cut from the end. "1-555-010-2030" yields "15550102030", which
                // is truncated to "1555010203", so a leading country code shifts the kept digits.
                if (mobilePhoneDigits.Length > 10)
                {
                    mobilePhoneDigits = mobilePhoneDigits.Substring(0, 10);
                }

                // A number already in either list skips the service and leaves the change flag
                // untouched here. The finally block may still set the flag when the stored number
                // changed.
                if (!(PatientRxNotificationPhoneNumberVerifiedList.Contains(mobilePhoneDigits) || PatientRxNotificationPhoneNumberRejectedList.Contains(mobilePhoneDigits)))
                {
                    try
                    {
                        // The service is given a single number and returns the numbers it accepts.
                        // Any returned number not yet in the verified list is added, not only the
                        // one asked about.
                        List<string> checkedList = _patientRxNotificationService.CheckSMSCapabilities(PrmApplication.RuntimeContext.Server, new List<string>() { mobilePhoneDigits });
                        foreach (var item in checkedList)
                        {
                            if (!PatientRxNotificationPhoneNumberVerifiedList.Contains(item))
                            {
                                PatientRxNotificationPhoneNumberVerifiedList.Add(item);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //not changing any list values in the event of an exception
                    }

                    // When the service call throws, or returns without this number, the number
                    // goes into the rejected list. It then stays rejected for the life of this
                    // instance, because the check above skips any number already in either list.
                    if (!PatientRxNotificationPhoneNumberVerifiedList.Contains(mobilePhoneDigits))
                    {
                        PatientRxNotificationPhoneNumberRejectedList.Add(mobilePhoneDigits);
                    }
                    PatientRxNotificationSMSChangeTriggered = true;    //this change should now cause the page to update
                }

                // Only a verified number is stored. For a rejected number the stored value stays
                // null from the start of the method.
                if (PatientRxNotificationPhoneNumberVerifiedList.Contains(mobilePhoneDigits))
                {
                    PatientRxNotificationPhoneNumber = mobilePhoneDigits;
                }

                // The formatted ten digits are returned even when the number is rejected, so the
                // field shows a normalized value either way.
                return Uty.FormatAsPhone(mobilePhoneDigits);
            }
            finally
            {
                // A change in the stored number, for example from a verified value back to null,
                // raises the flag so that the script refreshes the send box.
                if(PatientRxNotificationPhoneNumber != incomingPatientRxNotificationPhoneNumber)
                {
                    PatientRxNotificationSMSChangeTriggered = true;
                }
            }
        }
        /// <summary>
        /// Returns true only when the stored number is in the verified list. After
        /// PhoneNumberChange stores a number, this is true for it.
        /// </summary>
        public bool PhoneNumberVerified()
        {
            return (PatientRxNotificationPhoneNumberVerifiedList.Contains(PatientRxNotificationPhoneNumber));
        }
    }
}
