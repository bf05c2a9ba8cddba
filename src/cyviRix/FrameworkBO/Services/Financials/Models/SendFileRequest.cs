using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>A file sent to the clearing house.</summary>
    [Serializable]
    public class SendFileRequest
    {
        public string FileName { get; set; }
        public string Content { get; set; }
    }
}
