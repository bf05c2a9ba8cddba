using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.FNC;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>The note page's handler, from the note and from a note page form.</summary>
    [Collection("WinForms")]
    public class NotePageTests
    {
        [Fact]
        public void NotePageAddsConvertsNegatesAndRemovesServicesOfTheVisit()
        {
            LogIn();
            Guid visit = Insert(typeof(Visit), "VisitDate", DateTime.Today);
            Insert(typeof(ListProcedure), "Code", "99213", "ShortDescription", "Office visit");
            Insert(typeof(ListProcedure), "Code", "85025", "ShortDescription", "CBC");
            Insert(typeof(ListNegationReason), "Name", "Patient refused", "Inactive", false);
            Insert(typeof(ListNegationReason), "Name", "Patient refused", "Inactive", false);
            Insert(typeof(ListNegationReason), "Name", "Medical reason", "Inactive", false);
            Insert(typeof(ListNegationReason), "Name", "Zz retired", "Inactive", true);
            var note = new ControlNoteBase();
            note.Visit = note.ObjectContext.GetObjectFromTable<Visit>(visit);
            using (var form = new FormAsync(note))
            {
                var page = note.NotePage.axWebBrowser;
                object[] reasons = (object[])Run(page, "cyviRix.FNC.GetNegationReasons()");
                Assert.Equal(new object[] { "Medical reason", "Patient refused" }, reasons.Where(r => (string)r == "Medical reason" || (string)r == "Patient refused" || (string)r == "Zz retired").ToArray());

                string ordered = (string)Run(page, "cyviRix.FNC.AddService('85025', false)");
                Assert.Equal(ordered, Run(page, "cyviRix.FNC.VisitProcedureExists(false, '85025')"));
                Assert.Null(Run(page, "cyviRix.FNC.VisitProcedureExists(true, '85025')"));
                Assert.Equal("", Run(page, "cyviRix.FNC.AddService('00000', true)"));

                Run(page, "cyviRix.FNC.SetNegation('" + ordered + "', 'Patient refused')");
                Assert.Equal("Patient refused", Run(page, "cyviRix.FNC.GetNegationReason('" + ordered + "')"));
                Run(page, "cyviRix.FNC.QueueDiagnosis('E11.9')");

                Assert.Equal(true, Run(page, "cyviRix.FNC.ChangeSOToSP('" + ordered + "')"));
                Assert.Equal(false, Run(page, "cyviRix.FNC.ChangeSOToSP('" + ordered + "')"));
                Assert.Equal(ordered, Run(page, "cyviRix.FNC.VisitProcedureExists(true, '85025')"));

                Assert.Equal(true, Run(page, "cyviRix.FNC.RemoveService('" + ordered + "')"));
                Assert.Null(Run(page, "cyviRix.FNC.VisitProcedureExists(true, '85025')"));
                Assert.Equal(false, Run(page, "cyviRix.FNC.RemoveService('" + ordered + "')"));
            }
        }

        [Fact]
        public void AttachmentOpensInAViewerAndItsDeletionRefreshesThePage()
        {
            LogIn();
            Guid attachment = Insert(typeof(Attachment), "FileName", "xray.jpg", "AttachmentContentSize", 4);
            Insert(typeof(RawAttachment), "AttachmentUid", attachment, "AttachmentContent", new byte[] { 1, 2, 3, 4 });
            using (var form = new FormRPN())
            {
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
                Assert.False(viewer.IsReadOnly);

                viewerForm.Invoke((Action)viewer.DeleteAttachment);
                Assert.True(form.NeedsRefreshing);
                viewerForm.Invoke((Action)viewerForm.Close);
                lock (StandInServer.Data)
                {
                    Assert.Empty(StandInServer.Data.Tables["Attachment"].Select("AttachmentUid = '" + attachment + "'"));
                }
            }
        }
    }
}
