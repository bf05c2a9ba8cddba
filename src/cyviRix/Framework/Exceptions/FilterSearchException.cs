using System;

namespace cyviRix.Framework.Exceptions
{
    /// <summary>The search of a saved filter could not be answered (its criteria do not fit the data).</summary>
    public class FilterSearchException : ApplicationException
    {
        public FilterSearchException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
