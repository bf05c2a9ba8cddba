using System;

namespace cyviRix.FrameworkBO.Util.DisclosureReason
{
    /// <summary>To whom and why a printed chart is disclosed.</summary>
    [Serializable]
    public class DiscloseAuditData
    {
        public string DisclosedTo { get; set; }
        public string DisclosureReason { get; set; }
    }
}
