using System;

namespace cyviRix.FrameworkBO.InteliChart
{
    /// <summary>An entry of the portal message log.</summary>
    [Serializable]
    public class IcMessageLogDto
    {
        public DateTime Date { get; set; }
        public string Message { get; set; }
    }
}
