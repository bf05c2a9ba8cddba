// Stand-in for the Neo ORM (third-party, not served by any registry): the exception the stand-in
// throws for its own errors (unknown column in a qualifier, unknown named fetch, ...). It is
// serializable so it crosses .NET Remoting from the data store.
using System;
using System.Runtime.Serialization;

namespace Neo.Core
{
    /// <summary>
    /// Error raised by the object context, the qualifier evaluator or the data store.
    /// </summary>
    [Serializable]
    public class NeoException : Exception
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        public NeoException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates the exception with a message and the exception that caused it.
        /// </summary>
        public NeoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor, used when the exception crosses remoting.
        /// </summary>
        protected NeoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
