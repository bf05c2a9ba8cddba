/*
 * Drives a visit's full note page through its page script, checking that it lists negation
 * reasons, adds, negates, converts and removes services, and that those changes are saved with the
 * note. The note is opened from a desktop panel link. A second test opens an attachment from a
 * note page form and deletes it in the viewer that appears. The deletion must mark the page for
 * refreshing and remove the stored attachment row. Every call into a form goes through that form's
 * own thread.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.FNC;
using cyviRix.Prm.Client.UI.Fullnote;
using Prm.Client.Tests.Demographics;
using Prm.Client.Tests.Desktop;
using Prm.Client.Tests.UI;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>The note page's handler, from the note window and from a note page form.</summary>
    [Collection("WinForms")]
    public class NotePageTests
    {
        [Fact]
        public void NoteLinkOpensTheVisitsNoteWhosePageAddsConvertsNegatesAndRemovesServicesSavedWithTheNote()
        {
            // The desktop is opened before the try block, so the finally block closes it even when
            // an assertion fails.
            FormDesktop desktop = DesktopPanelTests.OpenDesktop();
            try
            {
                Guid visit = Insert(typeof(Visit), "VisitDate", DateTime.Today);
                Guid office = Insert(typeof(ListProcedure), "Code", "99213", "ShortDescription", "Office visit");
                Guid cbc = Insert(typeof(ListProcedure), "Code", "85025", "ShortDescription", "CBC");
                // The visit starts with one service, 99213, already performed; CBC stays
                // unattached until the page adds it.
                Guid performed = Insert(typeof(VisitProcedure), "VisitUid", visit, "ProcedureUid", office, "IsPerformed", true);
                Insert(typeof(ListNegationReason), "Name", "Patient refused", "Inactive", false);
                // The second "Patient refused" duplicates the first and the retired reason is
                // inactive, so the list read back tests both duplicate collapsing and inactive
                // filtering.
                Insert(typeof(ListNegationReason), "Name", "Patient refused", "Inactive", false);
                Insert(typeof(ListNegationReason), "Name", "Medical reason", "Inactive", false);
                Insert(typeof(ListNegationReason), "Name", "Zz retired", "Inactive", true);
                // The note is opened by running the same script call the note panel's link makes,
                // not by building the form directly.
                DesktopPanelTests.Run(DesktopPanelTests.Panel<ControlNote>(desktop), "cyviRix.Note.ViewExistingNote('" + visit + "')");
                FormFullNote form = DesktopPanelTests.WaitForForm<FormFullNote>(f => f.VisitUid == visit);
                var page = Ui.On(form, () => ((ControlNoteBase)form.MainControl).NotePage.axWebBrowser);
                // Each statement is run on the note form's thread, which owns the browser control.
                Func<string, object> run = statement => Ui.On(form, () => Run(page, statement));

                object[] reasons = (object[])run("cyviRix.FNC.GetNegationReasons()");
                // Other reasons may already exist, so only the three seeded names are kept: the
                // duplicate appears once, the inactive one is gone, and the order is alphabetical.
                Assert.Equal(new object[] { "Medical reason", "Patient refused" }, reasons.Where(r => (string)r == "Medical reason" || (string)r == "Patient refused" || (string)r == "Zz retired").ToArray());

                // Adding with false creates an ordered, not performed, service and returns its key
                // as text.
                string ordered = (string)run("cyviRix.FNC.AddService('85025', false)");
                Assert.Equal(ordered, run("cyviRix.FNC.VisitProcedureExists(false, '85025')"));
                // The new service is ordered, so looking it up among performed services gives
                // null.
                Assert.Null(run("cyviRix.FNC.VisitProcedureExists(true, '85025')"));
                // An unknown code adds nothing and returns an empty string.
                Assert.Equal("", run("cyviRix.FNC.AddService('00000', true)"));

                // The negation is set by reason name and read back by name for the same service
                // key.
                run("cyviRix.FNC.SetNegation('" + ordered + "', 'Patient refused')");
                Assert.Equal("Patient refused", run("cyviRix.FNC.GetNegationReason('" + ordered + "')"));
                // Queuing a diagnosis has no check of its own; it is run between the negation and
                // the conversion.
                run("cyviRix.FNC.QueueDiagnosis('E11.9')");

                // The first conversion turns the ordered service into a performed one and returns
                // true; a second on the same key returns false.
                Assert.Equal(true, run("cyviRix.FNC.ChangeSOToSP('" + ordered + "')"));
                Assert.Equal(false, run("cyviRix.FNC.ChangeSOToSP('" + ordered + "')"));
                // The converted service keeps its key and is now found among performed services.
                Assert.Equal(ordered, run("cyviRix.FNC.VisitProcedureExists(true, '85025')"));

                Assert.Equal(performed.ToString(), run("cyviRix.FNC.VisitProcedureExists(true, '99213')"));
                // Removing the performed office visit returns true; a second removal of the same
                // key returns false.
                Assert.Equal(true, run("cyviRix.FNC.RemoveService('" + performed + "')"));
                Assert.Null(run("cyviRix.FNC.VisitProcedureExists(true, '99213')"));
                Assert.Equal(false, run("cyviRix.FNC.RemoveService('" + performed + "')"));

                // Closing the form saves the note, so the checks below read the stored rows.
                DesktopPanelTests.Close(form);
                // Single fails unless exactly one service remains on the visit, which shows the
                // removal was saved too.
                DataRow saved = PatientScreen.Rows("VisitProcedure", "VisitUid = '" + visit + "'").Single();
                // The remaining row is CBC, performed, carrying the negation reason set through
                // the page.
                Assert.Equal(new object[] { cbc, true }, new[] { saved["ProcedureUid"], saved["IsPerformed"] });
                Assert.Equal("Patient refused", PatientScreen.Rows("ListNegationReason", "NegationReasonUid = '" + saved["NegationReasonUid"] + "'").Single()["Name"]);
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }

        [Fact]
        public void AttachmentOpensInAViewerAndItsDeletionRefreshesThePage()
        {
            LogIn();
            // The attachment's recorded size, 4, matches the four content bytes stored under it.
            Guid attachment = Insert(typeof(Attachment), "FileName", "xray.jpg", "AttachmentContentSize", 4);
            Insert(typeof(RawAttachment), "AttachmentUid", attachment, "AttachmentContent", new byte[] { 1, 2, 3, 4 });
            using (var form = new FormRPN())
            {
                // The viewer opens in its own window, so the test polls for up to 10 seconds. It
                // waits for a form whose main control is the attachment viewer and whose handle
                // exists.
                Run(form.WebBrowser.axWebBrowser, "cyviRix.FNC.OpenAttachment('" + attachment + "')");
                FormAsync viewerForm = null;
                SpinWait.SpinUntil(() =>
                {
                    viewerForm = Application.OpenForms.OfType<FormAsync>().FirstOrDefault(f => f.MainControl is ControlAttachmentViewer && f.IsHandleCreated);
                    return viewerForm != null;
                }, 10000);
                Assert.NotNull(viewerForm);
                var viewer = (ControlAttachmentViewer)viewerForm.MainControl;
                Assert.Equal("xray.jpg", viewer.Attachment.FileName);
                // The viewer must not be read-only, or deletion would not be offered.
                Assert.False(viewer.IsReadOnly);

                // Deletion runs on the viewer form's thread through Invoke, so it has finished
                // before the next check.
                viewerForm.Invoke((Action)viewer.DeleteAttachment);
                // Deleting from the viewer flags the note page form that opened it for refreshing.
                Assert.True(form.NeedsRefreshing);
                viewerForm.Invoke((Action)viewerForm.Close);
                // The shared data is locked while read, as every other access in these tests does.
                lock (StandInServer.Data)
                {
                    // The attachment row itself is gone from the stored table.
                    Assert.Empty(StandInServer.Data.Tables["Attachment"].Select("AttachmentUid = '" + attachment + "'"));
                }
            }
        }
    }
}
