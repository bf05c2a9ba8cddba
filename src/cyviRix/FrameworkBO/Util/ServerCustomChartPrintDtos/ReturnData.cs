using System;

namespace cyviRix.FrameworkBO.Util.ServerCustomChartPrintDtos
{
    /// <summary>A chart printed on the server, and the disclosure recorded for it (empty when none).</summary>
    [Serializable]
    public class ReturnData
    {
        public byte[] Document { get; set; }
        public Guid RecordDisclosureUid { get; set; }
    }
}
