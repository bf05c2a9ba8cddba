using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using cyviRix.Framework.Util;
using log4net;
using log4net.Appender;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Mobile.MobileBrowser;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Filters;
using cyviRix.Prm.Client.UI.PrmGeneralForms;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Automation
{
    /// <summary>An outside program drives the logged-on client over .NET Remoting (tcp://localhost:2776/PrmClientCommunication).</summary>
    [Collection("WinForms")]
    public class PrmClientCommunicationTests : IClassFixture<PrmClientCommunicationTests.LoggedOnClient>
    {
        private readonly LoggedOnClient client;
        private readonly IPrmClientCommunication remote;

        public PrmClientCommunicationTests(LoggedOnClient client)
        {
            this.client = client;
            remote = client.Remote;
        }

        /// <summary>The client after a login with the home page loaded, published as the start publishes it, and one patient with a superbill.</summary>
        public sealed class LoggedOnClient : IDisposable
        {
            public readonly Guid Patient;
            public readonly Guid Superbill = Guid.NewGuid();
            public readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            public readonly DesktopWindow Window;
            public readonly IPrmClientCommunication Remote;

            public LoggedOnClient()
            {
                ProgramConfiguration.Restore();
                Guid person = StandInServer.AddUser("automation", "pw");
                // The patient (record number MRN-tag) with the outside id EXT-tag in its row.
                Patient = Demographics.PatientScreen.AddPatient(Tag, (context, uid) =>
                {
                    // The context's Patient table gets an ExternalID column so that OpenPatient
                    // can find this patient by EXT-tag; the [0] throws if the new patient's row is
                    // missing.
                    DataTable patients = context.DataSet.Tables["Patient"];
                    patients.Columns.Add("ExternalID", typeof(string));
                    patients.Select("PersonUid = '" + uid + "'")[0]["ExternalID"] = "EXT-" + Tag;
                });
                // The shared server tables change only while their lock is held.
                lock (StandInServer.Data)
                {
                    // Gives the user the DictationFolder setting that VoiceCommand reads back as
                    // D:\Voice.
                    StandInServer.Data.Tables["UserPRM"].Select("PersonUid = '" + person + "'")[0]["Settings"] =
                        "<Settings><OtherSettings><Setting name=\"DictationFolder\" value=\"D:\\Voice\" /></OtherSettings></Settings>";
                    // A Superbill table row linking the superbill to the patient, with outside id
                    // SB-tag, which the OpenSuperbill tests look up by uid or by that id.
                    DataTable superbills = StandInServer.Server.Database.EnsureTable(typeof(Superbill));
                    DataRow superbill = superbills.NewRow();
                    superbill["SuperbillUid"] = Superbill;
                    superbill["PatientUid"] = Patient;
                    superbill["ExternalID"] = "SB-" + Tag;
                    superbills.Rows.Add(superbill);
                }
                StandInServer.Connect("automation", "pw");
                PrmApplication.RuntimeContext.SetUser(person, true, Guid.Empty, Guid.Empty, Guid.Empty, "automation", false);
                PrmApplication.ApplicationContext.LoadAccessControl(person);
                cyviRix.Prm.Client.UI.PrmGeneralForms.MobileSetup.Setup(null, person, false);
                PrmApplication.ApplicationContext.DependencyService = new PrmClientDependencyService();
                // The fixture can be built in a process where communication is already enabled; it
                // then reuses that channel.
                if (!PrmClientCommunication.Enabled)
                {
                    PrmClientCommunication.Init();
                }
                // Cleared before the home page loads, so the wait below sees the signal set again
                // after this load, not one left from earlier.
                Probe.NotReady();
                Window = new DesktopWindow("http://127.0.0.1:9180");
                Window.Form.UserPrmUid = person;
                Window.Form.LoadHomepage();
                // The home page counts as loaded once one of the form's ControlMobileBrowser
                // controls has a Browser.
                Window.WaitFor(() => Window.Form.Controls.OfType<ControlMobileBrowser>().Any(c => c.Browser != null), "the home page");
                Ui.WaitUntil(() => Probe.Ready);
                // GetObject only makes a proxy for the tcp URL; the first remote call is what
                // reaches the client.
                Remote = (IPrmClientCommunication)Activator.GetObject(typeof(IPrmClientCommunication), "tcp://localhost:2776/PrmClientCommunication");
            }

            public void Dispose()
            {
                Window.Dispose();
            }
        }

        /// <summary>Takes the client back to "not logged on" (the ready signal is the class's own protected field).</summary>
        private class Probe : PrmClientCommunication
        {
            public static void NotReady()
            {
                mreReady.Reset();
            }

            public static bool Ready
            {
                // A zero timeout tests the signal without blocking.
                get { return mreReady.WaitOne(0); }
            }
        }

        private static FormRecordView WaitForView(string title, Guid record)
        {
            FormRecordView view = null;
            // Polls the open forms until one has this title and record; the assignment inside the
            // lambda keeps the match to return.
            Ui.WaitUntil(() => (view = Application.OpenForms.OfType<FormRecordView>().FirstOrDefault(f => f.Text == title && f.RecordUid == record)) != null);
            return view;
        }

        /// <summary>Makes the call, waits for the error the client then shows (and logs), and closes its message box.</summary>
        private void WaitForError(Action call, string text)
        {
            // Text logged before the start offset is taken below is not searched, so this line
            // can't satisfy the wait.
            Logging.MyLogger.Info("PrmClientCommunicationTests: waiting for an error");
            // Single throws unless the repository of the Logging assembly has exactly one file
            // appender.
            string log = LogManager.GetRepository(typeof(Logging).Assembly).GetAppenders().OfType<FileAppender>().Single().File;
            long start = new FileInfo(log).Length;
            call();
            Ui.WaitUntil(() =>
            {
                // ReadWrite and Delete sharing let the log be opened while the appender still has
                // it open for writing.
                using (var stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    // Clamped so that a log shorter than the start offset is read from its end
                    // rather than past it.
                    stream.Position = Math.Min(start, stream.Length);
                    return new StreamReader(stream).ReadToEnd().Contains(text);
                }
            });
            // Presses OK on the client's message box so that it doesn't block later tests.
            Ui.Answer(client.Window.Form, "OK");
        }

        [Theory]
        [InlineData(PrmClientCommunication_PatientOperation.OnePageSummaryCommand, "One Page Summary")]
        [InlineData(PrmClientCommunication_PatientOperation.PastNotes, "Past Notes")]
        [InlineData(PrmClientCommunication_PatientOperation.Results, "Results")]
        public void OpenPatientByUidOpensTheScreenOfThatPatient(PrmClientCommunication_PatientOperation operation, string screen)
        {
            // Each operation opens a FormRecordView whose title is the screen named in the data
            // row.
            remote.OpenPatient(operation, client.Patient, null, null);
            Ui.Close(WaitForView(screen, client.Patient));
        }

        [Fact]
        public void OpenPatientSuperbillsListsThePatientsSuperbills()
        {
            remote.OpenPatient(PrmClientCommunication_PatientOperation.Superbills, client.Patient, null, null);
            FormRecordView view = WaitForView("Superbills", client.Patient);
            ListView list = null;
            // The list is searched on the view's own thread until it exists.
            Ui.WaitUntil(() => Ui.On(view, () => (list = Ui.Find<ListView>(view)) != null));
            // The list holds exactly one item, the fixture's superbill, shown by its uid.
            Assert.Equal(new[] { client.Superbill.ToString() }, Ui.On(view, () => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
            Ui.Close(view);
        }

        [Theory]
        [InlineData("EXT-", null)]
        [InlineData(null, "MRN-")]
        public void OpenPatientFindsThePatientByExternalIdOrMrn(string externalId, string mrn)
        {
            // With Guid.Empty the client must find the patient by the other two values; for
            // example the first row passes EXT- plus the tag as the outside id.
            remote.OpenPatient(PrmClientCommunication_PatientOperation.OnePageSummaryCommand, Guid.Empty, externalId + (externalId == null ? null : client.Tag), mrn + (mrn == null ? null : client.Tag));
            Ui.Close(WaitForView("One Page Summary", client.Patient));
        }

        [Fact]
        public void OpenPatientOfAnUnknownPatientShowsTheError()
        {
            // OpenPatient reports a patient it can't find in a message box and the log, naming
            // both values it was given.
            WaitForError(() => remote.OpenPatient(PrmClientCommunication_PatientOperation.PastNotes, Guid.Empty, "NOBODY-" + client.Tag, "NONE"),
                "The patient could not be loaded (id=NOBODY-" + client.Tag + ", mrn=NONE)");
        }

        [Fact]
        public void OpenPatientDemographicsReachesTheDemographicsScreen()
        {
            // A second patient, so that the screen is matched by its own uid.
            Guid patient = Demographics.PatientScreen.AddPatient("Remote " + client.Tag);
            remote.OpenPatient(PrmClientCommunication_PatientOperation.Demographics, patient, null, null);
            PrmFormBrowser screen = null;
            Ui.WaitUntil(() => (screen = Application.OpenForms.OfType<PrmFormBrowser>().FirstOrDefault(f => f.PatientUid == patient)) != null);
            Ui.Close(screen);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OpenSuperbillByUidOrExternalId(bool byExternalId)
        {
            remote.OpenSuperbill(byExternalId ? Guid.Empty : client.Superbill, byExternalId ? "SB-" + client.Tag : null);
            Ui.Close(WaitForView("Superbill", client.Superbill));
        }

        [Fact]
        public void OpenSuperbillOfAnUnknownOneAnswersTheError()
        {
            // Unlike OpenPatient, OpenSuperbill throws its error back to the caller across the
            // channel.
            var error = Assert.Throws<ApplicationException>(() => remote.OpenSuperbill(Guid.Empty, "SB-NONE"));
            Assert.Equal("The superbill could not be loaded (id=SB-NONE)", error.Message);
        }

        [Fact]
        public void VoiceCommandPropertyAnswersTheCurrentUsersPropertyAndOtherSetting()
        {
            // Both spellings of the verb are answered. Name is a property of the current user, and
            // OtherSettings with a name reads that setting from the user's Settings XML.
            Assert.Equal("<completed value=\"automation user\" />", remote.VoiceCommand("property", "<Name />"));
            Assert.Equal("<completed value=\"D:\\Voice\" />", remote.VoiceCommand("Property", "<OtherSettings name=\"DictationFolder\" />"));
        }

        [Fact]
        public void VoiceCommandPropertyWithABadNounAnswersAWarningOrError()
        {
            // An unknown noun gives an error, while OtherSettings without a name and an empty noun
            // each give a warning.
            Assert.StartsWith("<error message=", remote.VoiceCommand("property", "<NoSuchProperty />"));
            Assert.Equal("<warning message=\"The name attribute is missing\" />", remote.VoiceCommand("property", "<OtherSettings />"));
            Assert.Equal("<warning message=\"No Noun was specified to describe what property is desired\" />", remote.VoiceCommand("property", ""));
        }

        [Fact]
        public void HandlesAreTheClientsOwn()
        {
            // The form's handle is read on its own thread; the remote answer comes from the same
            // process as the test.
            Assert.Equal(Ui.On(client.Window.Form, () => client.Window.Form.Handle), remote.GetMainWindowHandle());
            Assert.Equal(Process.GetCurrentProcess().Handle, remote.GetProcessHandle());
        }

        [Fact]
        public void LogonWhenLoggedOnDoesNothing()
        {
            // The user is still the one that the fixture logged on.
            remote.Logon();
            Assert.Equal("automation", PrmApplication.RuntimeContext.Login);
        }

        [Fact]
        public void CallsWaitForReadyForCalls()
        {
            // Superbill screens opened before this test don't count.
            FormRecordView[] before = Application.OpenForms.OfType<FormRecordView>().ToArray();
            Probe.NotReady();
            // Run on a worker thread, as the call blocks until the client is ready.
            Task call = Task.Run(() => remote.OpenSuperbill(client.Superbill, null));
            // After 1.5 s the call is still waiting and no Superbill screen has opened.
            Assert.False(call.Wait(1500));
            Assert.DoesNotContain(Application.OpenForms.OfType<FormRecordView>().Except(before).ToArray(), f => f.Text == "Superbill");
            // Releases the waiting call, which must then finish within 10 s.
            PrmClientCommunication.ReadyForCalls();
            Assert.True(call.Wait(10000));
            Ui.Close(WaitForView("Superbill", client.Superbill));

            // Two requests before login each open their own patient and screen.
            Guid other = Demographics.PatientScreen.AddPatient("Second " + client.Tag);
            // These OpenPatient calls are made on the test thread and must return before
            // ReadyForCalls is called, so they are held until it runs.
            Probe.NotReady();
            remote.OpenPatient(PrmClientCommunication_PatientOperation.OnePageSummaryCommand, client.Patient, null, null);
            remote.OpenPatient(PrmClientCommunication_PatientOperation.Results, other, null, null);
            PrmClientCommunication.ReadyForCalls();
            Ui.Close(WaitForView("One Page Summary", client.Patient));
            Ui.Close(WaitForView("Results", other));
        }
    }
}
