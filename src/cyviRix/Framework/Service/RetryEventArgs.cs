using System;

namespace cyviRix.Framework.Service
{
    /// <summary>
    /// A call to the application server that failed to get through: the handler decides whether
    /// it is tried again.
    /// </summary>
    public class RetryEventArgs : EventArgs
    {
        /// <summary>The failure of the call.</summary>
        public RetryEventArgs(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>Why the call failed.</summary>
        public Exception Exception { get; private set; }

        /// <summary>True to try the call again.</summary>
        public bool Retry { get; set; }
    }
}
