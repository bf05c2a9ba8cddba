using System;

namespace cyviRix.Prm.BusinessObject.NonEntityObjects
{
    /// <summary>
    /// The transmission of a prescription.
    /// </summary>
    public class RxTransmissionInfo
    {
        /// <summary>A transmission ordered at <paramref name="orderDateTime"/>.</summary>
        public RxTransmissionInfo(DateTime? orderDateTime)
        {
            OrderDateTime = orderDateTime;
        }

        /// <summary>When it was ordered; null when not sent.</summary>
        public DateTime? OrderDateTime { get; private set; }
    }
}
