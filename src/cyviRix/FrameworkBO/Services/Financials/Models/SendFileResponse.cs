using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Whether the clearing house took the file, and its id there.</summary>
    [Serializable]
    public class SendFileResponse
    {
        public bool Success { get; set; }
        public Guid FileUid { get; set; }
        public string Message { get; set; }
    }
}
