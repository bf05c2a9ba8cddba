using System;

namespace cyviRix.FrameworkBO.InteliChart
{
    /// <summary>Which portal message log entries to select: those whose text contains the given text.</summary>
    [Serializable]
    public class IcMessageLogSelectionCriteria
    {
        public string MessageContains { get; set; }
    }
}
