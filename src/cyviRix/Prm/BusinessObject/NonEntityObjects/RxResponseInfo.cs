using System;

namespace cyviRix.Prm.BusinessObject.NonEntityObjects
{
    /// <summary>
    /// A pharmacy's response to a prescription message (CancelRx response).
    /// </summary>
    public class RxResponseInfo
    {
        /// <summary>The response received at <paramref name="receivedDateTime"/>.</summary>
        public RxResponseInfo(DateTime? receivedDateTime, string code, string note)
        {
            ReceivedDateTime = receivedDateTime;
            Code = code;
            Note = note;
        }

        /// <summary>When it was received.</summary>
        public DateTime? ReceivedDateTime { get; private set; }

        /// <summary>The response code.</summary>
        public string Code { get; private set; }

        /// <summary>The response note.</summary>
        public string Note { get; private set; }
    }
}
