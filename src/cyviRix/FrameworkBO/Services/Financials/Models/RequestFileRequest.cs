using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>A clearing house file to download.</summary>
    [Serializable]
    public class RequestFileRequest
    {
        public Guid FileUid { get; set; }
    }
}
