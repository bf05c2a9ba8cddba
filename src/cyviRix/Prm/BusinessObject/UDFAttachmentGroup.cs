namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A group of attachments (graphic notes, scanned documents) kept for one item.
    /// </summary>
    public static class UDFAttachmentGroup
    {
        /// <summary>The kind of item an attachment group belongs to.</summary>
        public enum AttachmentContextTypes
        {
            Patient = 1
        }
    }
}
