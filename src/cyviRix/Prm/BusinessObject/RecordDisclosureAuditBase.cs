namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The kinds a record disclosure audit is described by.
    /// </summary>
    public static class RecordDisclosureAuditBase
    {
        /// <summary>How the records were disclosed.</summary>
        public enum DisclosureMethods
        {
            Manual = 1,
            Printed = 2
        }

        /// <summary>What was disclosed.</summary>
        public enum DisclosureTypes
        {
            RecordsPrinted = 1,
            MedicalRecords = 2,
            ClinicalSummary = 3
        }

        /// <summary>The kind of recipient.</summary>
        public enum RecipientTypes
        {
            PrintedCopy = 1
        }

        /// <summary>Whether the disclosure went through the patient portal.</summary>
        public enum IsPortals
        {
            NotPortal = 0,
            Portal = 1
        }
    }
}
