using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using Prm.Client;
using WebEngine;
using Xunit;

namespace Prm.Client.Tests.WebBrowser
{
    /// <summary>
    /// The checkout page, behind the licence check: the checkout window of an appointment, its
    /// handler called as the page script calls it.
    /// </summary>
    [Collection("WinForms")]
    public class CheckoutTests
    {
        /// <summary>
        /// Guards the one-time seeding in LogIn. The user field stays Guid.Empty until seeding is
        /// done, so it also serves as the done flag.
        /// </summary>
        private static readonly object seedLock = new object();
        private static Guid user;
        /// <summary>
        /// The template and every seeded visit share this value, so the template's note type
        /// matches the visits that print a clinical summary.
        /// </summary>
        private static Guid noteType = Guid.NewGuid();

        /// <summary>An appointment of two visits with all the checkout shows; names carry <paramref name="tag"/>.</summary>
        private sealed class Seed
        {
            public Guid Patient, Appointment, Account1, Account2, Visit1, Visit2, VisitEduForm, Superbill;
            public string Tag;
        }

        private static Guid Insert(string table, params object[] columnsAndValues)
        {
            DataTable data = StandInServer.Data.Tables[table];
            DataRow row = data.NewRow();
            Guid key = Guid.NewGuid();
            row[(string)data.ExtendedProperties["PrimaryKey"]] = key;
            for (int i = 0; i < columnsAndValues.Length; i += 2)
            {
                if (!data.Columns.Contains((string)columnsAndValues[i]))
                {
                    data.Columns.Add((string)columnsAndValues[i], columnsAndValues[i + 1].GetType());
                }
                row[(string)columnsAndValues[i]] = columnsAndValues[i + 1];
            }
            data.Rows.Add(row);
            // Accepting the changes leaves the row marked unchanged rather than added in the
            // DataSet.
            data.AcceptChanges();
            return (Guid)row[(string)data.ExtendedProperties["PrimaryKey"]];
        }

        private static void LogIn()
        {
            // The configuration is restored on every call, before seeding and login.
            ProgramConfiguration.Restore();
            lock (seedLock)
            {
                if (user == Guid.Empty)
                {
                    foreach (Type type in new[] { typeof(Appointment), typeof(Visit), typeof(Account), typeof(Deposit), typeof(Person), typeof(Patient), typeof(VisitComment),
                        typeof(PatientRecall), typeof(Provider), typeof(ListSpecialty), typeof(ServiceSite), typeof(RelVisitMedication), typeof(VisitEduForm),
                        typeof(ListEduForm), typeof(Attachment), typeof(RawAttachment), typeof(Superbill), typeof(SuperbillDetail), typeof(ListFormattingTemplate),
                        typeof(FinancialCenter), typeof(ARBatch), typeof(PersonWeb), typeof(RecordDisclosure), typeof(ViewFindProviderAndMedicalServicesProvider) })
                    {
                        StandInServer.Server.Database.EnsureTable(type);
                    }
                    // VisitReferral is built by hand with these four columns, and AddAppointment
                    // adds rows to it by position in this order.
                    StandInServer.Data.Tables.Add(new DataTable("VisitReferral") { Columns = { { "VisitReferralUid", typeof(Guid) }, { "VisitUid", typeof(Guid) }, { "ProviderUid", typeof(Guid) }, { "DisplayOrder", typeof(int) } } });
                    user = StandInServer.AddUser("checkoutuser", "pw");
                    lock (StandInServer.Data)
                    {
                        // These three user settings make the visit receipt, superbill and
                        // education form printouts come up ticked, as the print test expects.
                        StandInServer.Data.Tables["UserPRM"].Select("PersonUid = '" + user + "'")[0]["Settings"] = "<Settings><Properties>"
                            + "<Property name=\"CheckoutVisitReceipt\" value=\"true\"/><Property name=\"CheckoutSuperbill\" value=\"true\"/>"
                            + "<Property name=\"CheckoutEducationForm\" value=\"true\"/></Properties></Settings>";
                        StandInServer.Data.Tables["AccessControl"].Rows.Add(user, "RxWrite", true, 1);
                        StandInServer.Data.Tables["AccessControl"].Rows.Add(user, "RxPrint", true, 1);
                    }
                    // The template's placeholders are filled when the clinical summary prints. The
                    // print test finds "Clinical summary for Pat" followed by the tag, the
                    // instructions and the medication lines.
                    Insert("ListFormattingTemplate", "Name", "Clinical Summary", "ClinicalNoteTypeUid", noteType, "Purpose", "checkoutplan", "UserUid", Guid.Empty,
                        "Template", "Clinical summary for [PatientName]\n[Instructions]\n[Medications]", "Parameters", "<Parameters ClinicalSummary=\"true\"/>");
                }
            }
            // Login runs in every test because each test's FormCheckout needs the client connected
            // and the database opened as this user.
            StandInServer.Connect("checkoutuser", "pw");
            PrmApplication.RuntimeContext.SetUser(user, true, Guid.Empty, Guid.Empty, Guid.Empty, "checkoutuser", false);
            string error;
            Assert.True(PrmApplication.ApplicationContext.InitDatabase(null, out error), error);
            PrmApplication.ApplicationContext.LoadAccessControl(user);
            PrmApplication.ApplicationContext.DependencyService = new PrmClientDependencyService();
        }

        /// <summary>
        /// Adds a new patient with two accounts, an appointment on the first account, and two copay
        /// deposits. When withVisits is true, it also adds two visits and everything checkout shows
        /// for the first visit. The tag is the first 8 hex digits of a GUID and goes into last
        /// names, medication names and attachment text, so the shared tables and the print folder
        /// can be filtered per test.
        /// </summary>
        private static Seed AddAppointment(bool withVisits)
        {
            var s = new Seed { Tag = Guid.NewGuid().ToString("N").Substring(0, 8) };
            lock (StandInServer.Data)
            {
                s.Patient = Guid.NewGuid();
                Insert("Person", "PersonUid", s.Patient, "FirstName", "Pat", "LastName", s.Tag);
                Insert("Patient", "PersonUid", s.Patient);
                // Both accounts carry the patient total of 225.75. The appointment's own account
                // balance is what AccountBalanceAll shows: 150.5 here, or 75.25 after switching to
                // Employer.
                s.Account1 = Insert("Account", "PersonUid", s.Patient, "Name", "Self", "AccountBalanceAll", 150.5m, "PersonBalanceAll", 225.75m);
                s.Account2 = Insert("Account", "PersonUid", s.Patient, "Name", "Employer", "AccountBalanceAll", 75.25m, "PersonBalanceAll", 225.75m);
                s.Appointment = Insert("Appointment", "AccountUid", s.Account1, "PatientUid", s.Patient, "CalendarUid", Guid.NewGuid(),
                    "StartDateTime", DateTime.Today.AddHours(9), "PrimaryInsuranceCopay", 30m);
                // Deposits are stored as negative amounts. The -20 at account level and -5 at
                // visit level show as payments of 20 and 5, so 25 is paid in all.
                Insert("Deposit", "AppointmentUid", s.Appointment, "IsCopay", true, "CopayLevel", "Account", "Amount", -20m);
                Insert("Deposit", "AppointmentUid", s.Appointment, "IsCopay", true, "CopayLevel", "Visit", "Amount", -5m);
                // Without visits, the appointment has balances and deposits but no plan, referral,
                // printout or superbill data; the tests use it to check the empty outputs.
                if (!withVisits)
                {
                    return s;
                }
                Guid center = Insert("FinancialCenter");
                // Adds an auto-assigning batch for this user in the visits' financial centre. The
                // print test checks that the superbill gets an ARBatchUid after printing.
                Insert("ARBatch", "FinancialCenterUid", center, "UserUid", user, "AutoAssign", true);
                s.Visit1 = Insert("Visit", "AppointmentUid", s.Appointment, "PatientUid", s.Patient, "VisitName", "Office visit", "VisitDate", DateTime.Today.AddHours(9),
                    "ClinicalNoteTypeUid", noteType, "FinancialCenterUid", center);
                // The second visit has no comment, recall, referral, medication or education form.
                // It therefore shows up only as a clinical summary, with its prescription box
                // disabled.
                s.Visit2 = Insert("Visit", "AppointmentUid", s.Appointment, "PatientUid", s.Patient, "VisitName", "Lab visit", "VisitDate", DateTime.Today.AddHours(10),
                    "ClinicalNoteTypeUid", noteType, "FinancialCenterUid", center);
                // The RTF fields come back as HTML: {\b water} becomes <b>water</b> and {\i two}
                // becomes <i>two</i>.
                Insert("VisitComment", "VisitUid", s.Visit1, "DisplayOrder", 1, "EduFormComment", @"{\rtf1 Drink {\b water}\par}",
                    "PatientInstruction", @"{\rtf1 Rest for {\i two} days}", "PlanComment", "Recheck blood pressure");
                // An unbooked recall reads as a link to schedule a return in "2 weeks or sooner".
                Insert("PatientRecall", "VisitUid", s.Visit1, "ReturnDateNumber", 2, "ReturnDatePeriod", "weeks", "PrnText", "or sooner");
                // This booked appointment belongs to the second recall, whose Notes show as the
                // diagnosis in the follow-up.
                Guid booked = Insert("Appointment", "PatientUid", s.Patient, "StartDateTime", new DateTime(2030, 5, 6, 14, 30, 0));
                Insert("PatientRecall", "VisitUid", s.Visit1, "AppointmentUid", booked, "Notes", "Hypertension");
                Guid doctor = Guid.NewGuid();
                Insert("Person", "PersonUid", doctor, "FirstName", "Dr.", "LastName", "Heart " + s.Tag);
                Insert("Provider", "PersonUid", doctor, "SpecialtyUid", Insert("ListSpecialty", "Name", "Cardiology"),
                    "DefaultServiceSiteUid", Insert("ServiceSite", "Phone1Number", "555-0100"));
                StandInServer.Data.Tables["VisitReferral"].Rows.Add(Guid.NewGuid(), s.Visit1, doctor, 1);
                Insert("RelVisitMedication", "VisitUid", s.Visit1, "MedicationName", "Amoxicillin " + s.Tag, "Sig", "1 cap tid", "Quantity", "30", "ReadyToPrescribe", true);
                // This medication is marked for e-prescribing, so the print test expects a paper
                // prescription only for Amoxicillin and none for it.
                Insert("RelVisitMedication", "VisitUid", s.Visit1, "MedicationName", "Lisinopril " + s.Tag, "ReadyToPrescribe", true, "EPrescribe", true);
                Guid attachment = Insert("Attachment");
                Insert("RawAttachment", "AttachmentUid", attachment, "AttachmentContent", Encoding.UTF8.GetBytes("Eat well " + s.Tag));
                Guid eduForm = Guid.NewGuid();
                Insert("ListEduForm", "EduFormUid", eduForm, "Name", "Diet", "AttachmentUid", attachment);
                s.VisitEduForm = Insert("VisitEduForm", "VisitUid", s.Visit1, "EduFormUid", eduForm);
                // The superbill's one detail charges 120, the figure the charge estimate is built
                // on.
                s.Superbill = Insert("Superbill", "AppointmentUid", s.Appointment, "VisitUid", s.Visit1);
                Insert("SuperbillDetail", "SuperbillUid", s.Superbill, "ProcedureCode", "99213", "Description", "Office visit", "Units", 1, "Fee", 120m);
            }
            return s;
        }

        /// <summary>Runs the statement as the page does on the UI thread, whose message loop goes on meanwhile.</summary>
        private static object Run(WebView page, string statement)
        {
            // Evaluates the script while this thread keeps running DoEvents, so messages still get
            // handled, including the message-box watcher's timer ticks. GetAwaiter().GetResult()
            // rethrows a failed script's exception as itself, not wrapped in an
            // AggregateException. This is what lets tests assert KeyNotFoundException.
            Task<object> task = page.RunScript(statement);
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            return task.GetAwaiter().GetResult();
        }

        /// <summary>The print jobs written since <paramref name="since"/> that name <paramref name="tag"/>.</summary>
        private static List<string> PrintJobs(DateTime since, string tag)
        {
            // A missing print sink folder counts as no jobs. Files are matched first by last write
            // time and then by the tag in their text, so jobs from other tests in the same folder
            // are left out.
            return Directory.Exists(Printing.PrintSink.Folder)
                ? Directory.GetFiles(Printing.PrintSink.Folder).Where(f => File.GetLastWriteTime(f) >= since).Select(File.ReadAllText).Where(t => t.Contains(tag)).ToList()
                : new List<string>();
        }

        [Fact]
        public void FiguresShowBalancesPaymentsCopayAndTheChargeEstimate()
        {
            LogIn();
            Seed s = AddAppointment(true);
            Seed bare = AddAppointment(false);
            lock (StandInServer.Data)
            {
                // The bare appointment is moved to an account with no row and its copay is
                // cleared. Its page must then show zero balances, N/A for the copay and no
                // estimate.
                DataRow appointment = StandInServer.Data.Tables["Appointment"].Select("AppointmentUid = '" + bare.Appointment + "'")[0];
                appointment["AccountUid"] = Guid.NewGuid();
                appointment["PrimaryInsuranceCopay"] = DBNull.Value;
            }
            using (var form = new FormCheckout(s.Appointment))
            using (var bareForm = new FormCheckout(bare.Appointment))
            {
                WebView page = form.WebBrowser.axWebBrowser;
                Assert.Equal(s.Appointment.ToString(), Run(page, "cyviRix.Checkout.AppointmentUid"));
                Assert.Equal(150.5m.ToString("c"), Run(page, "cyviRix.Checkout.AccountBalanceAll"));
                Assert.Equal(225.75m.ToString("c"), Run(page, "cyviRix.Checkout.PersonBalanceAll"));
                Assert.Equal(20m.ToString("c"), Run(page, "cyviRix.Checkout.AccountPayment"));
                Assert.Equal(5m.ToString("c"), Run(page, "cyviRix.Checkout.VisitPayment"));
                Assert.Equal(30m.ToString("c"), Run(page, "cyviRix.Checkout.Copay"));
                // copay 30 of the 120 charged, 25 of it paid
                Assert.Equal(5m.ToString("C"), Run(page, "cyviRix.Checkout.ChargeEstimate"));
                form.Show();
                Run(page, "cyviRix.Checkout.ShowChargeEstimate()");
                // Exactly one estimate window must be open after the call.
                PrmFormXmlTreeClose estimate = Application.OpenForms.OfType<PrmFormXmlTreeClose>().Single();
                Assert.Equal("Charge Estimate", estimate.Text);
                // The first node of the estimate tree must list the patient balance of 5.
                Assert.Contains("EstimatedPatientBalance: 5", estimate.Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                estimate.Close();

                WebView barePage = bareForm.WebBrowser.axWebBrowser;
                Assert.Equal("$0.00", Run(barePage, "cyviRix.Checkout.AccountBalanceAll"));
                Assert.Equal("$0.00", Run(barePage, "cyviRix.Checkout.PersonBalanceAll"));
                Assert.Equal("N/A", Run(barePage, "cyviRix.Checkout.Copay"));
                Assert.Equal("", Run(barePage, "cyviRix.Checkout.ChargeEstimate"));
            }
        }

        [Fact]
        public void InstructionsRecommendationsFollowUpAndReferralsShowTheVisitsPlan()
        {
            LogIn();
            Seed s = AddAppointment(true);
            Seed bare = AddAppointment(false);
            using (var form = new FormCheckout(s.Appointment))
            using (var bareForm = new FormCheckout(bare.Appointment))
            {
                WebView page = form.WebBrowser.axWebBrowser;
                string instructions = (string)Run(page, "cyviRix.Checkout.SpecificInstructionHTML()");
                Assert.StartsWith("<span id='spanSpecificInstruction'><span class='std small2'>[Office visit]</span><br/>Drink <b>water</b><br/><image src=", instructions);
                Assert.Contains("&Type=vc&Name=EduFormComment'/>", instructions);
                // The lab visit has no comment, so it gets no heading in the instructions.
                Assert.DoesNotContain("[Lab visit]", instructions);
                Assert.Contains("Rest for <i>two</i> days", (string)Run(page, "cyviRix.Checkout.CommentRecommendationHTML()"));

                string followUp = (string)Run(page, "cyviRix.Checkout.FollowUpHTML()");
                Assert.Contains("Schedule return appointment for <a href='#' onclick='addAppointment(\"", followUp);
                // The schedule link passes the recall's 2, weeks and the first visit's GUID to
                // addAppointment.
                Assert.Contains("\", 2, \"weeks\", \"" + s.Visit1 + "\", \"", followUp);
                Assert.Contains("'>2 weeks or sooner</a>.", followUp);
                Assert.Contains("Follow up appointment scheduled for <a href='#' onclick='editAppointment(", followUp);
                // The booked appointment's date is shown in the current culture's general format,
                // followed by the recall's Notes as the diagnosis.
                Assert.Contains(new DateTime(2030, 5, 6, 14, 30, 0).ToString("g") + "</a>.<br/><b>Diagnosis:</b> Hypertension<br/>", followUp);
                // The visit comment's PlanComment becomes the Notes line.
                Assert.Contains("<b>Notes:</b> Recheck blood pressure<br/>", followUp);

                string referrals = (string)Run(page, "cyviRix.Checkout.GetReferrals()");
                // Each referral row shows the doctor's first and last name, the specialty and the
                // service site's phone, with the fourth cell left empty.
                Assert.Contains("<td>Dr. Heart " + s.Tag + "</td><td>Cardiology</td><td>555-0100</td><td></td>", referrals);

                WebView barePage = bareForm.WebBrowser.axWebBrowser;
                Assert.Equal("", Run(barePage, "cyviRix.Checkout.SpecificInstructionHTML()"));
                Assert.Equal("<span id='spanVisitPlan'></span>", Run(barePage, "cyviRix.Checkout.FollowUpHTML()"));
                Assert.Equal("<table id='tbRefer'><tr><td><span class='std'>No referrals made.</span></td></tr></table>", Run(barePage, "cyviRix.Checkout.GetReferrals()"));
            }
        }

        /// <summary>The page's HTML as the browser gives it back: the boxes that are ticked read CHECKED.</summary>
        private static string PageHtml(string printForms)
        {
            // The order of the replacements matters: "unchecked" is removed first so it does not
            // become "unCHECKED". For example, "checked/" becomes "CHECKED/" and "unchecked
            // disabled/" becomes " disabled/".
            return printForms.Replace("unchecked", "").Replace("checked", "CHECKED") + "<div id='footer'>" + new string(' ', 100) + "</div>";
        }

        /// <summary>Fails on any message box the code under test shows (and closes it, so the run goes on).</summary>
        private static System.Windows.Forms.Timer WatchForMessages(List<string> shown)
        {
            // A form timer ticks only while this thread's message loop runs, which Run's DoEvents
            // loop provides. Each tick records the text of every form whose type name contains
            // MessageBox and closes it. The caller disposes the timer to stop watching and asserts
            // the list stays empty.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    shown.Add(string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)) + box.Text);
                    box.Close();
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void ChosenPrintoutsGoToThePrinterAndAreRecorded()
        {
            LogIn();
            Seed s = AddAppointment(true);
            // Starting one second before now keeps files written right after the start from being
            // missed when their timestamps are coarser than DateTime.Now.
            DateTime start = DateTime.Now.AddSeconds(-1);
            var messages = new List<string>();
            using (WatchForMessages(messages))
            using (var form = new FormCheckout(s.Appointment))
            {
                WebView page = form.WebBrowser.axWebBrowser;
                string printForms = (string)Run(page, "cyviRix.Checkout.CreatePrintFormsUserInterface()");
                Assert.Contains("<tr><td id='IPrintout' name='" + s.Visit1 + "'><span class='std' checked='true'><b>Clinical Summary: Office visit</b>", printForms);
                Assert.Contains("<tr><td id='IPrintout' name='" + s.Visit2 + "'><span class='std' checked='true'><b>Clinical Summary: Lab visit</b>", printForms);
                // Visit1 has medications and an education form, so both of its boxes come ticked.
                // Visit2 has no medication, so its Rx box is unticked and disabled.
                Assert.Contains("<input id='rx" + s.Visit1 + "' type='checkbox' checked/>", printForms);
                Assert.Contains("<input id='ef" + s.Visit1 + "' type='checkbox' checked/>", printForms);
                Assert.Contains("<input id='rx" + s.Visit2 + "' type='checkbox' unchecked disabled/>", printForms);
                Assert.Contains("<input id='ckVisitReceiptPrintout' type='checkbox' checked/>", printForms);
                Assert.Contains("<input id='ckSuperbillPrintout' type='checkbox' checked/>", printForms);

                // Declining the plan for Visit2 marks it PatientDeclinedClinicalSummary, so only
                // Visit1 then gets a record disclosure.
                Run(page, "cyviRix.Checkout.PatienPlanClick('rbDeclinePatientPlan__" + s.Visit2 + "', 'true')");
                // The page HTML is passed inside a single-quoted script string, so its own single
                // quotes are escaped.
                Run(page, "cyviRix.Checkout.PrintPrintouts('" + s.Visit1 + "," + s.Visit2 + ",VisitReceiptPrintout,SuperbillPrintout', '"
                    + PageHtml(printForms).Replace("'", "\\'") + "')");
                form.Close();
            }
            Assert.Empty(messages);

            List<string> jobs = PrintJobs(start, s.Tag);
            // Visit1's checkout report fills the template with the patient name and tag, the RTF
            // instruction as plain text and the Amoxicillin sig.
            Assert.Single(jobs, j => j.StartsWith("Document: CheckoutReport") && j.Contains("Clinical summary for Pat " + s.Tag)
                && j.Contains("Rest for two days") && j.Contains("Amoxicillin " + s.Tag + " - 1 cap tid"));
            Assert.Single(jobs, j => j.StartsWith("Document: Prescription") && j.Contains("Rx: Amoxicillin " + s.Tag));
            Assert.DoesNotContain(jobs, j => j.StartsWith("Document: Prescription") && j.Contains("Lisinopril"));
            Assert.Single(jobs, j => j.StartsWith("Document: Diet") && j.Contains("Eat well " + s.Tag));
            // The amount paid is the 20 and 5 deposits together.
            Assert.Single(jobs, j => j.StartsWith("Document: Patient Visit Receipt") && j.Contains("Paid: " + 25m.ToString("c")));
            // The superbill job does not carry the tag, so it is found by the superbill's GUID
            // instead.
            Assert.Single(PrintJobs(start, s.Superbill.ToString()), j => j.Contains("Report: " + SystemGuid.ReportSuperbill) && j.Contains("AppointmentUid=" + s.Appointment));
            lock (StandInServer.Data)
            {
                DataRow audit = StandInServer.Data.Tables["RecordDisclosure"].Select("PatientUid = '" + s.Patient + "'").Single();
                Assert.Equal(s.Visit1, audit["VisitUid"]);
                Assert.Equal((int)RecordDisclosureAuditBase.DisclosureTypes.ClinicalSummary, audit["DisclosureType"]);
                Assert.Equal("Clinical Summary", audit["DocumentName"]);
                // Printing also records the education form's print date, assigns the superbill to
                // the auto-assign batch and marks Amoxicillin as prescribed.
                Assert.NotEqual(DBNull.Value, StandInServer.Data.Tables["VisitEduForm"].Select("VisitEduFormUid = '" + s.VisitEduForm + "'")[0]["PrintedDate"]);
                Assert.NotEqual(Guid.Empty, StandInServer.Data.Tables["Superbill"].Select("SuperbillUid = '" + s.Superbill + "'")[0]["ARBatchUid"]);
                Assert.Equal(true, StandInServer.Data.Tables["RelVisitMedication"].Select("MedicationName = 'Amoxicillin " + s.Tag + "'")[0]["Prescribed"]);
                Assert.Equal(true, StandInServer.Data.Tables["Visit"].Select("VisitUid = '" + s.Visit2 + "'")[0]["PatientDeclinedClinicalSummary"]);
                Assert.Equal(false, StandInServer.Data.Tables["Visit"].Select("VisitUid = '" + s.Visit1 + "'")[0]["PatientDeclinedClinicalSummary"]);
            }
        }

        [Fact]
        public void EditAppointmentAccountOpensTheEditorAndTheFiguresFollowIt()
        {
            LogIn();
            Seed s = AddAppointment(false);
            var messages = new List<string>();
            // The editor opens while EditAppointmentAccount runs, and this timer finds it during
            // Run's message pumping. The timer stops itself so it acts only once, checks the
            // current account, picks Employer and accepts.
            var editor = new System.Windows.Forms.Timer { Interval = 100 };
            editor.Tick += (sender, e) =>
            {
                FormEdit edit = Application.OpenForms.OfType<FormEdit>().FirstOrDefault();
                if (edit != null)
                {
                    editor.Stop();
                    ComboBox accounts = (ComboBox)edit.Controls.Find("comboAccount", true).Single();
                    Assert.Equal("Self", accounts.Text);
                    accounts.SelectedIndex = accounts.FindStringExact("Employer");
                    edit.AcceptButton.PerformClick();
                }
            };
            using (WatchForMessages(messages))
            using (var form = new FormCheckout(s.Appointment))
            {
                form.Show();
                WebView page = form.WebBrowser.axWebBrowser;
                Assert.Equal(150.5m.ToString("c"), Run(page, "cyviRix.Checkout.AccountBalanceAll"));
                editor.Start();
                Assert.Equal(true, Run(page, "cyviRix.Checkout.EditAppointmentAccount()"));
                // Reloading makes the figures follow the new account: the balance becomes
                // Employer's 75.25. The account-level deposit still reads 20 because deposits
                // belong to the appointment.
                Run(page, "cyviRix.Checkout.LoadData()");
                Assert.Equal(75.25m.ToString("c"), Run(page, "cyviRix.Checkout.AccountBalanceAll"));
                Assert.Equal(20m.ToString("c"), Run(page, "cyviRix.Checkout.AccountPayment"));
            }
            editor.Dispose();
            Assert.Empty(messages);
        }

        [Fact]
        public void PrintDispatcherRefusesUnknownPrintoutsAndPrintsNothingUnchosen()
        {
            LogIn();
            Seed s = AddAppointment(true);
            Seed bare = AddAppointment(false);
            DateTime start = DateTime.Now.AddSeconds(-1);
            var messages = new List<string>();
            using (WatchForMessages(messages))
            using (var form = new FormCheckout(s.Appointment))
            using (var bareForm = new FormCheckout(bare.Appointment))
            {
                WebView page = form.WebBrowser.axWebBrowser;
                // Removing every "checked" before PageHtml leaves no box ticked in the page HTML
                // sent to PrintPrintouts.
                string html = PageHtml(((string)Run(page, "cyviRix.Checkout.CreatePrintFormsUserInterface()")).Replace("checked", "")).Replace("'", "\\'");
                // An unknown printout name and an empty list both fail with KeyNotFoundException,
                // which Run rethrows unwrapped.
                Assert.Throws<KeyNotFoundException>(() => Run(page, "cyviRix.Checkout.PrintPrintouts('NoSuchPrintout', '" + html + "')"));
                Assert.Throws<KeyNotFoundException>(() => Run(page, "cyviRix.Checkout.PrintPrintouts('', '" + html + "')"));

                // With N/A chosen for Visit1's plan and nothing ticked, printing Visit1 must write
                // no file carrying the tag.
                Run(page, "cyviRix.Checkout.PatienPlanClick('rbNAPatientPlan__" + s.Visit1 + "', 'true')");
                Run(page, "cyviRix.Checkout.PrintPrintouts('" + s.Visit1 + "', '" + html + "')");
                Assert.Empty(PrintJobs(start, s.Tag));

                // An appointment without visits has nothing to print.
                Assert.Equal("<tr class='std'><td>No printout found!</td></tr>", Run(bareForm.WebBrowser.axWebBrowser, "cyviRix.Checkout.CreatePrintFormsUserInterface()"));
            }
            Assert.Empty(messages);
        }

        [Fact]
        public void GenerateDocumentsOpensTheGeneratorForThePatientAndTheFirstVisit()
        {
            LogIn();
            Seed s = AddAppointment(true);
            cyviRix.Prm.Client.UI.Documents.FormGenerateDocument generator = null;
            var closer = new System.Windows.Forms.Timer { Interval = 100 };
            // This timer polls for the document generator while GenerateDocuments runs, keeps a
            // reference to it and closes it. The assertions then read the person and visit of that
            // closed form.
            closer.Tick += (sender, e) =>
            {
                generator = Application.OpenForms.OfType<cyviRix.Prm.Client.UI.Documents.FormGenerateDocument>().FirstOrDefault();
                if (generator != null)
                {
                    closer.Stop();
                    generator.Close();
                }
            };
            using (var form = new FormCheckout(s.Appointment))
            {
                form.Show();
                closer.Start();
                Run(form.WebBrowser.axWebBrowser, "cyviRix.Checkout.GenerateDocuments()");
            }
            closer.Dispose();
            Assert.Equal(s.Patient, generator.PersonUid);
            // Visit1, at 9:00, is the appointment's first visit; Visit2 is at 10:00.
            Assert.Equal(s.Visit1, generator.VisitUid);
        }
    }
}
