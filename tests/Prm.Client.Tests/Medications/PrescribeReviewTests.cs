/*
 * Checks the ePrescribe review control against two queued prescriptions: one EPCS and one plain,
 * the plain one with mismatched unit-of-measure settings. xUnit builds a new instance for each
 * test, so the constructor logs in a new user, inserts three Rx workflow statuses, hosts a
 * ControlePrescribeWarning and fills its PrescriptionList. Tests call the page's
 * cyviRix.ePrescribeWarning functions through Call, keyed by each queue's RelVisitMedicationUid,
 * and then assert on the PrescriptionQueue objects and control properties that the script changed.
 * Dispose releases the form and then the object context after each test.
 */
using System;
using System.Data;
using System.Linq;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using Neo.Core;
using WebEngine;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>The ePrescribe review of a visit's prescriptions, from its control.</summary>
    [Collection("WinForms")]
    public class PrescribeReviewTests : IDisposable
    {
        /// <summary>
        /// The form hosts the control and is disposed in Dispose.
        /// </summary>
        private readonly PrmForm form = new PrmForm();
        /// <summary>
        /// Made from the application context after LogIn; Queue loads its RelVisitMedication rows
        /// through it.
        /// </summary>
        private readonly ObjectContext context;
        private readonly ControlePrescribeWarning control;
        private readonly PrescriptionQueue controlled;
        private readonly PrescriptionQueue plain;
        private readonly WebView page;
        private readonly Guid cost;

        public PrescribeReviewTests()
        {
            LogIn();
            PrmApplication.ApplicationContext.DependencyService = new PrmClientDependencyService();
            // Three statuses: an active user-defined one, an active built-in one kept as cost, and
            // an inactive one. The first test expects the two active names sorted alphabetically
            // and the inactive one left out.
            Insert(typeof(ListRxWorkflowStatus), "Name", "Patient request", "Inactive", false, "UserDefined", true);
            cost = Insert(typeof(ListRxWorkflowStatus), "Name", "Cost", "Inactive", false, "UserDefined", false);
            Insert(typeof(ListRxWorkflowStatus), "Name", "Retired reason", "Inactive", true, "UserDefined", true);
            context = PrmApplication.ApplicationContext.CreateDefaultObjectContext();
            control = new ControlePrescribeWarning(form);
            form.Controls.Add(control);
            page = control.Browser.axWebBrowser;
            // Queue adds to control.PrescriptionList, so it must run after the control is
            // assigned.
            controlled = Queue("Oxycodone 5 mg tablet", PrescriptionTransmissionTypeEnum.EPCS);
            plain = Queue("Amoxicillin 500 mg capsule", PrescriptionTransmissionTypeEnum.Queue);
            // A unit mismatch with two distinct new uids lets the tests check which uid
            // ClickCheckBoxUomDefault and SelectUomDefault copy into SelectedQuomUid.
            plain.MismatchQuom = true;
            plain.AllowUnselectDefaultQuom = true;
            plain.SigQuomUid = Guid.NewGuid();
            plain.DefaultQuomUid = Guid.NewGuid();
        }

        /// <summary>
        /// Inserts a RelVisitMedication row holding only its key, loads it into the context, and
        /// wraps it with workflow statuses and SMS notification enabled. It adds the drug text as
        /// the single detail line and registers the queue with the control.
        /// </summary>
        private PrescriptionQueue Queue(string drug, PrescriptionTransmissionTypeEnum type)
        {
            Guid rvm = Insert(typeof(RelVisitMedication));
            var pq = new PrescriptionQueue(context.GetObjectFromTable<RelVisitMedication>(rvm))
            {
                PrescriptionTransmissionType = type, RxWorkflowStatusEnabled = true, PatientRxNotificationIsActive = true, PatientName = "Jane Doe",
            };
            pq.PrescriptionDetailList.Add(drug);
            control.PrescriptionList.Add(pq);
            return pq;
        }

        /// <summary>
        /// A bool value becomes a bare lowercase script literal; anything else is quoted. For
        /// example, a true value for ClickCheckBoxUomDefault yields
        /// ClickCheckBoxUomDefault('&lt;uid&gt;', true), and a Guid yields '&lt;guid&gt;'. A dotted
        /// member such as EPCSNet.ClickCheckBoxMarkReadyEPCS reaches a nested script object.
        /// </summary>
        private object Call(string member, PrescriptionQueue pq, object value)
        {
            return Run(page, "cyviRix.ePrescribeWarning." + member + "('" + pq.RelVisitMedicationUid + "', " + (value is bool ? value.ToString().ToLower() : "'" + value + "'") + ")");
        }

        public void Dispose()
        {
            form.Dispose();
            context.Dispose();
        }

        [Fact]
        public void ReviewListsBothPrescriptionsAndKeepsTheChoicesMadeForEach()
        {
            // One prescription of each transmission type gives one count line per section, and
            // only the EPCS entry gets the signature field and a mark-ready flag keyed by its uid.
            string html = (string)Run(page, "cyviRix.ePrescribeWarning.GetHTML()");
            Assert.Contains("1 prescription(s) queued for Controlled Substances ePrescribing", html);
            Assert.Contains("1 prescription(s) queued for ePrescribing", html);
            Assert.Contains("Oxycodone 5 mg tablet</td>", html);
            Assert.Contains("id='epcsSignature'", html);
            Assert.Contains("markReadyEPCSFlag_" + controlled.RelVisitMedicationUid, html);
            Assert.True(html.IndexOf(">Cost<") < html.IndexOf(">Patient request<"), "reasons by name");
            Assert.DoesNotContain("Retired reason", html);
            Assert.Contains("id='smsFlag'", html);

            // Checking print-signature is expected to switch the EPCS queue to Print and show the
            // control's print option.
            Call("ClickCheckBoxPrintSignatureEPCS", controlled, true);
            Assert.Equal(PrescriptionTransmissionTypeEnum.Print, controlled.PrescriptionTransmissionType);
            Assert.True(control.PrintVisible);
            Call("EPCSNet.ClickCheckBoxMarkReadyEPCS", controlled, true);
            Assert.Contains(controlled.RelVisitMedicationUid, control.EPCSNetSigner.MarkedReady);

            // The status is selected first and then checked; together they are expected to store
            // the status uid and set RxDoNotSend.
            Call("SelectRxWorkflowStatus", plain, cost.ToString());
            Call("ClickCheckBoxRxWorkflowStatus", plain, true);
            Call("ClickCheckBoxUomDefault", plain, true);
            Call("ClickCheckBoxNotesMove", plain, true);
            Call("ClickCheckBoxDxDefault", plain, true);
            Assert.Equal(cost, plain.RxWorkflowStatusUid);
            Assert.True(plain.RxDoNotSend);
            Assert.Equal(plain.DefaultQuomUid, plain.SelectedQuomUid);
            Assert.True(plain.NotesMove);
            Assert.True(plain.DefaultDxIsSelected);
        }

        [Fact]
        public void ChoiceRulesMoveBetweenPrintAndSigningAndClearTheReason()
        {
            // Starting from EPCSNotQueued, checking print-hold moves the queue to Print and
            // unchecking it restores EPCSNotQueued.
            controlled.PrescriptionTransmissionType = PrescriptionTransmissionTypeEnum.EPCSNotQueued;
            Call("ClickCheckBoxPrintHoldEPCS", controlled, true);
            Assert.Equal(PrescriptionTransmissionTypeEnum.Print, controlled.PrescriptionTransmissionType);
            Call("ClickCheckBoxPrintHoldEPCS", controlled, false);
            Assert.Equal(PrescriptionTransmissionTypeEnum.EPCSNotQueued, controlled.PrescriptionTransmissionType);

            // A uid that matches no status still gets selected; unchecking afterwards is expected
            // to clear RxDoNotSend and reset the uid to Guid.Empty.
            Call("SelectRxWorkflowStatus", plain, Guid.NewGuid().ToString());
            Call("ClickCheckBoxRxWorkflowStatus", plain, true);
            Call("ClickCheckBoxRxWorkflowStatus", plain, false);
            Assert.False(plain.RxDoNotSend);
            Assert.Equal(Guid.Empty, plain.RxWorkflowStatusUid);

            // With the default unchecked, SelectedQuomUid stays null and the regenerated HTML
            // still renders the default checkbox with its click handler.
            Call("ClickCheckBoxUomDefault", plain, false);
            Assert.Null(plain.SelectedQuomUid);
            Assert.Contains("name='UomDefaultChecked_" + plain.RelVisitMedicationUid + "' onclick", (string)Run(page, "cyviRix.ePrescribeWarning.GetHTML()"));
            // Selecting the SIG's own unit, or an empty value, is expected to leave the selection
            // null.
            Call("SelectUomDefault", plain, plain.SigQuomUid);
            Assert.Null(plain.SelectedQuomUid);
            Call("SelectUomDefault", plain, "");
            Assert.Null(plain.SelectedQuomUid);

            // A uid that matches no queue changes nothing, so the plain queue's NotesFree stays
            // false.
            Run(page, "cyviRix.ePrescribeWarning.ClickCheckBoxNotesFree('" + Guid.NewGuid() + "', true)");
            Assert.False(plain.NotesFree);
        }

        [Fact]
        public void SmsNumberIsCheckedOnceAndOnlyACapableNumberIsKept()
        {
            // StandInServer.Data is shared, so it is locked while the SMS-capable number is added.
            lock (StandInServer.Data)
            {
                StandInServer.Data.Tables["SmsCapablePhone"].Rows.Add("5551234567");
            }
            // With no number on the queue, the HTML is expected to reset the change flag and guard
            // on PhoneNumberVerified, and the control is not set to send.
            plain.PatientRxNotificationPhoneNumber = null;
            string html = (string)Run(page, "cyviRix.ePrescribeWarning.GetHTML()");
            Assert.Contains("cyviRix.ePrescribeWarning.PatientRxNotificationSMSChangeTriggered = false;", html);
            Assert.Contains("if (cyviRix.ePrescribeWarning.PhoneNumberVerified()) {", html);
            Assert.False(control.SendPatientRxNotification);

            // A partial entry comes back unformatted and is reported as incomplete.
            Assert.Equal("555-12", Run(page, "cyviRix.ePrescribeWarning.PhoneNumberChange('555-12')"));
            Assert.Equal(false, Run(page, "cyviRix.ePrescribeWarning.IsPhoneEntryComplete('555-12')"));

            // An eleven-digit dotted entry comes back as its first ten digits in (xxx) xxx-xxxx
            // form. Because those digits are SMS-capable, the change flag is set, the number is
            // verified, and the control keeps the bare digits.
            Assert.Equal("(555) 123-4567", Run(page, "cyviRix.ePrescribeWarning.PhoneNumberChange('555.123.45678')"));
            Assert.Equal(true, Run(page, "cyviRix.ePrescribeWarning.PatientRxNotificationSMSChangeTriggered"));
            Assert.Equal(true, Run(page, "cyviRix.ePrescribeWarning.PhoneNumberVerified()"));
            Assert.Equal("5551234567", control.PatientRxNotificationPhoneNumber);
            // Both page flags are set from script; the control is expected to mirror
            // SendPatientRxNotification.
            Run(page, "cyviRix.ePrescribeWarning.PatientRxNotificationSMSChangeTriggered = false");
            Run(page, "cyviRix.ePrescribeWarning.SendPatientRxNotification = true");
            Assert.True(control.SendPatientRxNotification);

            // A number that is not in SmsCapablePhone is still formatted and complete, but it is
            // not verified, and the control's number is cleared.
            Assert.Equal("(555) 987-6543", Run(page, "cyviRix.ePrescribeWarning.PhoneNumberChange('5559876543')"));
            Assert.Equal(false, Run(page, "cyviRix.ePrescribeWarning.PhoneNumberVerified()"));
            Assert.Null(control.PatientRxNotificationPhoneNumber);
            Assert.Equal(true, Run(page, "cyviRix.ePrescribeWarning.IsPhoneEntryComplete('(555) 987-6543')"));

            // The unverified number is entered again and then the capable one. The Outbox is
            // expected to hold exactly one capability request for the unverified number, so a
            // number already checked is not checked again.
            Run(page, "cyviRix.ePrescribeWarning.PhoneNumberChange('5559876543')");
            Run(page, "cyviRix.ePrescribeWarning.PhoneNumberChange('5551234567')");
            Assert.Equal("5551234567", control.PatientRxNotificationPhoneNumber);
            lock (StandInServer.Data)
            {
                Assert.Single(StandInServer.Data.Tables["Outbox"].Select("Task = 'CheckSMSCapabilities' AND Request LIKE '%5559876543%'"));
            }
        }
    }
}
