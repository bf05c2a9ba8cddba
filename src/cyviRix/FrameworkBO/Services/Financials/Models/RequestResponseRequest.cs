using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Asks for the content of the clearing house's files whose names contain the filter.</summary>
    [Serializable]
    public class RequestResponseRequest
    {
        public string FileNameFilter { get; set; }
    }
}
