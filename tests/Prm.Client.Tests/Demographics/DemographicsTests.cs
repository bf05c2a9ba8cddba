using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using Neo.Core;
using Prm.Client.Tests.UI;
using Xunit;

namespace Prm.Client.Tests.Demographics
{
    /// <summary>The patient demographics page (cyviRix.Patient) behind the licence check, as a new user finds and uses it.</summary>
    [Collection("WinForms")]
    public class DemographicsTests
    {
        /// <summary>Clicks the debug window's Patient Demographics button and picks the patient in the find (or cancels it).</summary>
        private static PrmFormBrowser FindFromDebugWindow(Guid patient, bool cancel)
        {
            PrmApplication.ApplicationContext.SetMainForm(null);
            Form debug = PrmForm.ReturnStartThreadedForm("Prm.Client.FormMainDebug", null);
            Ui.WaitUntil(() => PrmApplication.ApplicationContext.MainForm != null);
            try
            {
                debug.BeginInvoke(new MethodInvoker(() => ((Button)debug.Controls["buttonPatient"]).PerformClick()));
                Form find = null;
                Ui.WaitUntil(() => Ui.On(debug, () => (find = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Name == "FormFindPatient" && f.Visible)) != null));
                Ui.On(find, () =>
                {
                    var grid = Ui.Find<DataGridView>(find);
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (Guid)((DataRowView)r.DataBoundItem)["PersonUid"] == patient);
                    grid.CurrentCell = row.Cells[0];
                    PatientScreen.Find<Button>(find, b => b.Text == (cancel ? "Cancel" : "OK")).PerformClick();
                });
                Ui.WaitUntil(() => find.IsDisposed);
                Ui.On(debug, () => { });
                return Ui.On(debug, () => Application.OpenForms.OfType<PrmFormBrowser>().FirstOrDefault(f => f.PatientUid == patient));
            }
            finally
            {
                foreach (Form form in Application.OpenForms.OfType<FormDesktop>().Cast<Form>().Concat(new[] { debug }).ToList())
                {
                    Ui.Close(form);
                    Ui.WaitUntil(() => form.IsDisposed);
                }
            }
        }

        [Fact]
        public void PatientDemographicsButtonFindsThePatientAndOpensTheDemographics()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Finder");

            PrmFormBrowser form = FindFromDebugWindow(patient, false);

            Assert.NotNull(form);
            Assert.Equal("Patient Demographics - Ann Finder  DOB: " + new DateTime(1970, 5, 4).ToShortDateString() + "  MRN: MRN-Finder", form.Text);
            Assert.Contains("init1", form.WebBrowser.axWebBrowser.Document.InvokedScripts);
        }

        [Fact]
        public void CancellingThePatientFindOpensNothing()
        {
            PatientScreen.Login();
            Guid patient = PatientScreen.AddPatient("Cancelled");

            Assert.Null(FindFromDebugWindow(patient, true));
        }
    }
}
