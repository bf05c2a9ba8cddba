using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>Whether a transaction portal connection is set up.</summary>
    [Serializable]
    public class IsConnectedResponse
    {
        public bool IsConnected { get; set; }
        public string Message { get; set; }
    }
}
