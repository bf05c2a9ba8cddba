using System;
using System.Data;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.FNC;
using cyviRix.Prm.Client.UI.Fullnote;
using Prm.Client.Tests.Desktop;
using Prm.Client.Tests.UI;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>The add-in slider of a visit's note window, filled by the add-in on the application server.</summary>
    [Collection("WinForms")]
    public class AddInSliderTests
    {
        /// <summary>An add-in as the server runs it: the rows of the appointment and visit, and the add-in's uid.</summary>
        public class VisitDateAddIn
        {
            public string GetHtml(DataRow appointment, DataRow visit, Guid addInUid)
            {
                return "<p>" + addInUid + ": visit of " + ((DateTime)visit["VisitDate"]).ToString("yyyy-MM-dd") + (appointment == null ? "" : " from an appointment") + "</p>";
            }
        }

        [Fact]
        public void NoteWindowsSliderShowsTheHtmlTheAddInMakesForTheNotesVisit()
        {
            FormDesktop desktop = DesktopPanelTests.OpenDesktop();
            try
            {
                Guid appointment = Insert(typeof(Appointment));
                Guid visit = Insert(typeof(Visit), "VisitDate", new DateTime(2026, 3, 10), "AppointmentUid", appointment);
                DesktopPanelTests.Run(DesktopPanelTests.Panel<ControlNote>(desktop), "cyviRix.Note.ViewExistingNote('" + visit + "')");
                FormFullNote form = DesktopPanelTests.WaitForForm<FormFullNote>(f => f.VisitUid == visit);
                var page = Ui.On(form, () => Ui.Find<ControlFNCAddInSlider>(form).Browser.axWebBrowser);
                Func<string, object> run = statement => Ui.On(form, () => Run(page, statement));

                // The window's slider names no add-in (the note template is not in this fragment).
                string aqn = typeof(VisitDateAddIn).AssemblyQualifiedName;
                Assert.Equal("<p>" + Guid.Empty + ": visit of 2026-03-10 from an appointment</p>", run("cyviRix.FNCAddInSlider.GetHTML('slider.htm?aqn=" + aqn + "')"));
                Assert.Equal("Could not locate the AQN", run("cyviRix.FNCAddInSlider.GetHTML('slider.htm?x=1')"));
                Assert.Contains("color:red", (string)run("cyviRix.FNCAddInSlider.GetHTML('slider.htm?aqn=No.Such.Type, NoSuchAssembly')"));
                DesktopPanelTests.Close(form);
            }
            finally
            {
                Ui.CloseThreaded(desktop);
            }
        }
    }
}
