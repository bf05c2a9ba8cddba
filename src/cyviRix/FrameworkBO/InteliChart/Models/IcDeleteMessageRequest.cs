using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>A portal message to delete.</summary>
    [Serializable]
    public class IcDeleteMessageRequest
    {
        public Guid MessageUid { get; set; }
    }
}
