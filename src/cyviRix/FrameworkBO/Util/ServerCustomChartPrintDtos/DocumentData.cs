/*
 * Serializable holder for a document's raw bytes; Content is null until set.
 */
using System;

namespace cyviRix.FrameworkBO.Util.ServerCustomChartPrintDtos
{
    /// <summary>A document's content.</summary>
    [Serializable]
    public class DocumentData
    {
        public byte[] Content { get; set; }
    }
}
