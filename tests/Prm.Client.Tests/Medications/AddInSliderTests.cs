using System;
using System.Data;
using System.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.FNC;
using Xunit;
using static Prm.Client.Tests.Medications.MedsSession;

namespace Prm.Client.Tests.Medications
{
    /// <summary>An add-in slider of a visit note, filled by the add-in on the application server.</summary>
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
        public void SliderShowsTheHtmlTheAddInMakesForTheNotesVisit()
        {
            LogIn();
            Guid appointment = Insert(typeof(Appointment));
            Guid visit = Insert(typeof(Visit), "VisitDate", new DateTime(2026, 3, 10), "AppointmentUid", appointment);
            Guid addIn = Guid.NewGuid();
            var note = new ControlNoteBase();
            note.Visit = note.ObjectContext.GetObjectFromTable<Visit>(visit);
            using (var form = new FormAsync(note))
            {
                var data = new XmlDocument();
                data.LoadXml("<AddIn Uid='" + addIn + "'/>");
                var slider = new ControlFNCAddInSlider(form, data.DocumentElement);
                note.Controls.Add(slider);
                var page = slider.Browser.axWebBrowser;

                string aqn = typeof(VisitDateAddIn).AssemblyQualifiedName;
                Assert.Equal("<p>" + addIn + ": visit of 2026-03-10 from an appointment</p>", Run(page, "cyviRix.FNCAddInSlider.GetHTML('slider.htm?aqn=" + aqn + "')"));
                Assert.Equal("Could not locate the AQN", Run(page, "cyviRix.FNCAddInSlider.GetHTML('slider.htm?x=1')"));
                Assert.Contains("color:red", (string)Run(page, "cyviRix.FNCAddInSlider.GetHTML('slider.htm?aqn=No.Such.Type, NoSuchAssembly')"));
            }
        }
    }
}
