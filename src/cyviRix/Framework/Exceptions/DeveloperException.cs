using System;

namespace cyviRix.Framework.Exceptions
{
    /// <summary>A fault in how the code is used (a programming error), not in the user's data.</summary>
    public class DeveloperException : ApplicationException
    {
        public DeveloperException(string message)
            : base(message)
        {
        }
    }
}
