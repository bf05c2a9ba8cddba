using System;

namespace cyviRix.Framework.Security
{
    /// <summary>Where an audited action was done: the workstation.</summary>
    [Serializable]
    public class AuditData
    {
        public string Workstation { get; set; }
    }
}
