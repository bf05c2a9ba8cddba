using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A record that part of a patient's chart was disclosed: what, to whom, how and why.
    /// </summary>
    [EntityTable("RecordDisclosureAudit")]
    public class RecordDisclosureAuditBase : EntityObject
    {
        public enum DisclosureTypes
        {
            MedicalRecords = 0,
            ClinicalSummary = 1
        }

        public enum DisclosureMethods
        {
            Printed = 0
        }

        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        public Guid VisitUid
        {
            get { return GetColumnValue<Guid>("VisitUid"); }
            set { SetColumnValue("VisitUid", value); }
        }

        public DisclosureTypes DisclosureType
        {
            get { return GetColumnValue<DisclosureTypes>("DisclosureType"); }
            set { SetColumnValue("DisclosureType", value); }
        }

        public DisclosureMethods DisclosureMethod
        {
            get { return GetColumnValue<DisclosureMethods>("DisclosureMethod"); }
            set { SetColumnValue("DisclosureMethod", value); }
        }

        public Guid DisclosureReasonUid
        {
            get { return GetColumnValue<Guid>("DisclosureReasonUid"); }
            set { SetColumnValue("DisclosureReasonUid", value); }
        }

        public string DocumentName
        {
            get { return GetColumnValue<string>("DocumentName"); }
            set { SetColumnValue("DocumentName", value); }
        }

        public string DisclosedTo
        {
            get { return GetColumnValue<string>("DisclosedTo"); }
            set { SetColumnValue("DisclosedTo", value); }
        }

        public string DisclosureDescription
        {
            get { return GetColumnValue<string>("DisclosureDescription"); }
            set { SetColumnValue("DisclosureDescription", value); }
        }

        public Guid DisclosedByUid
        {
            get { return GetColumnValue<Guid>("DisclosedByUid"); }
            set { SetColumnValue("DisclosedByUid", value); }
        }

        public DateTime DisclosureDate
        {
            get { return GetColumnValue<DateTime>("DisclosureDate"); }
            set { SetColumnValue("DisclosureDate", value); }
        }
    }
}
