/*
 * Drives the demographics page's non-editing actions through PatientScreen. Each test logs in and
 * adds a patient, using an optional callback to add rows in the same context. It then opens the
 * page and runs one of its cyviRix.Patient script functions. The results are checked where each
 * action leaves them: the print folder and the disclosure and audit rows, the barcode mapping row,
 * or the attachment viewer dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Attachments;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using Printing;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Demographics
{
    /// <summary>What the demographics page does besides editing: printing, barcodes, attachments.</summary>
    [Collection("WinForms")]
    public class DemographicsActionTests
    {
        [Fact]
        public void PrintingTheDemographicsSendsThePageWithItsHeaderAndAuditsTheDisclosure()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Printed", (context, uid) =>
            {
                // Practice settings are added only when the database holds none; the header
                // assertion below expects this practice's name and address.
                if (new PracticeSettingsFactory(context).FindAllObjects().Count == 0)
                {
                    PracticeSettings practice = context.CreateObject<PracticeSettings>();
                    practice.Name = "Main Street Clinic";
                    practice.MainAddress1 = "9 Elm Rd";
                    practice.MainCity = "Dover";
                    practice.MainState = "DE";
                    practice.MainZip = "19901";
                }
            });
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                string header = (string)screen.Run("cyviRix.Patient.getPrintHeader('Demographics')");
                // The header puts the bold practice name above address lines joined by br tags,
                // with two spaces between state and zip.
                Assert.Contains("<b>Main Street Clinic</b><br>9 Elm Rd<br>Dover, DE  19901", header);
                Assert.Contains("<b>Demographics for Ann Printed</b> (MRN: MRN-Printed)", header);

                // The markup is placed inside a single-quoted script string, so newlines are
                // dropped and single quotes escaped.
                string page = header.Replace("\n", "").Replace("'", "\\'") + "<p>Ann Printed demographics</p>";
                screen.Run("cyviRix.Patient.Print('" + page + "')");

                // A print job is a file in PrintSink.Folder; one must hold both the header and the
                // body text.
                Assert.Contains(Directory.GetFiles(PrintSink.Folder).Select(File.ReadAllText),
                    job => job.Contains("Demographics for Ann Printed") && job.Contains("<p>Ann Printed demographics</p>"));
                // Printing also records a disclosure to the patient, whose description ends with
                // the MRN and "Print Demographics", and writes a report audit row.
                Assert.Single(PatientScreen.Rows("RecordDisclosure", "PatientUid = '" + patient + "' AND DisclosedTo = 'Ann Printed' AND DisclosureDescription LIKE '%MRN: MRN-Printed   Print Demographics'"));
                Assert.Single(PatientScreen.Rows("Audit", "Text = 'Printed Patient' AND Category = 'report' AND RecordUid = '" + patient + "'"));
            }
        }

        [Fact]
        public void ScannedBarcodeIsLinkedToThePatient()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Barcode");
            // Putting the patient uid into the code keeps it unique across tests sharing the
            // database.
            string code = "QR-" + patient;
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                // The dialog the script opens is answered with the code as typed input.
                screen.RunWithDialog<FormTextBox>("cyviRix.Patient.SetPatientBarcode()", dialog => dialog.InputText = code);

                // The mapping row ties the text to the patient under the barcode map source.
                Assert.Single(PatientScreen.Rows("MapItem", "SubstitutionText = '" + code + "' AND FindTableFromItemUid = '" + patient
                    + "' AND MapSourceUid = '" + SystemGuid.MapSource_PatientBarcode + "'"));
            }
        }

        [Fact]
        public void AttachmentOpensReadOnlyInTheViewer()
        {
            PatientScreen.Login();
            Guid attachment = Guid.Empty;
            Guid patient = PatientScreen.AddPatient("Attached", (context, uid) =>
            {
                Attachment file = context.CreateObject<Attachment>();
                file.AttachmentContentSize = 32;
                attachment = file.AttachmentUid;
                // The content is stored in a RawAttachment that shares the attachment's uid.
                new ObjectFactory<RawAttachment>(context).CreateObject(attachment).AttachmentContent = System.Text.Encoding.UTF8.GetBytes("<p>Referral letter</p>");
            });
            using (PatientScreen screen = PatientScreen.Open(patient))
            {
                // Begin starts the script without waiting, because it shows the viewer and does
                // not return until the viewer closes; End waits for it afterwards.
                IAsyncResult started = screen.Begin("cyviRix.Patient.OpenAttachment('" + attachment + "')");
                var viewer = screen.Dialog<FormAsync<ControlAttachmentViewer>>();

                // The viewer's controls are read through Ui.On, on the viewer's own thread.
                Assert.True(Ui.On(viewer, () => viewer.MainControl.IsReadOnly));
                Assert.Equal("<p>Referral letter</p>", Ui.On(viewer, () => viewer.MainControl.Browser.axWebBrowser.DocumentText));

                Ui.On(viewer, () => viewer.Close());
                screen.End(started);
            }
        }
    }
}
