using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject.Interfaces
{
    /// <summary>
    /// The note of a visit being written.
    /// </summary>
    public interface IVisitNote
    {
        /// <summary>The visit.</summary>
        Visit Visit { get; }
    }
}
