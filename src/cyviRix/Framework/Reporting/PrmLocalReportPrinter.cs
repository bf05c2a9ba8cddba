using System;
using cyviRix.Framework.Audit;

namespace cyviRix.Framework.Reporting
{
    /// <summary>Reports printed on this workstation.</summary>
    public static class PrmLocalReportPrinter
    {
        /// <summary>Writes the printing of the report about the patient to the audit trail.</summary>
        public static void Audit(string report, Guid patientUid, string parameters)
        {
            Auditing.WriteAudit("Printed " + report + (string.IsNullOrEmpty(parameters) ? "" : " (" + parameters + ")"), "report", patientUid);
        }
    }
}
