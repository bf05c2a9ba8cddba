using System;

namespace cyviRix.Framework.Locking
{
    /// <summary>Who holds a record lock.</summary>
    public interface ILockInfo
    {
        /// <summary>The locked record.</summary>
        Guid RecordUid { get; }

        /// <summary>The session holding the lock.</summary>
        Guid SessionUid { get; }

        /// <summary>The caller within the session that took the lock.</summary>
        Guid CallerUid { get; }
    }
}
