using System;
using System.Text;
using System.Windows.Forms;
using cyviRix.Framework.Security;
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.FrameworkBO.Util.ServerCustomChartPrintDtos;
using cyviRix.Prm.BusinessObject.ListCustomNotePrint;
using cyviRix.Prm.Client.Data;
using Printing;

namespace cyviRix.Prm.Client.UI.Print
{
    /// <summary>Prints a patient's chart.</summary>
    public static class FormCompleteChartPrint
    {
        /// <summary>
        /// Prints the chart of the patient (of the visit, when given) chosen on a print tool bar:
        /// the application server makes the document, which goes to the printer.
        /// </summary>
        public static void PrintFromToolbar(Form owner, Guid printUid, Guid patientUid, Guid visitUid)
        {
            var endpoint = PrmApplication.ApplicationContext.DependencyService.GetInstance<ICustomChartPrintClientEndpoint>();
            ReturnData chart = endpoint.PrintChart(patientUid, visitUid, new CustomNoteParameters(), null, new AuditData { Workstation = Environment.MachineName });
            PrintSink.Print("Chart", Encoding.UTF8.GetString(chart.Document ?? new byte[0]));
        }
    }
}
