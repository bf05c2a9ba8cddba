using System;

namespace cyviRix.FrameworkBO.InteliChart.Models
{
    /// <summary>Whether the portal message was deleted.</summary>
    [Serializable]
    public class IcDeleteMessageResponse
    {
        public bool Deleted { get; set; }
    }
}
