using System;
using System.Collections.Generic;

namespace cyviRix.Framework.Locking
{
    /// <summary>
    /// A lock on one record, held by a caller of a session until it is unlocked. The locks of this
    /// client are kept in one table for the process.
    /// </summary>
    public class ClientLock : ILockInfo, IDisposable
    {
        private static readonly Dictionary<Guid, ClientLock> held = new Dictionary<Guid, ClientLock>();

        private ClientLock(Guid recordUid, Guid sessionUid, Guid callerUid)
        {
            RecordUid = recordUid;
            SessionUid = sessionUid;
            CallerUid = callerUid;
        }

        public Guid RecordUid { get; private set; }

        public Guid SessionUid { get; private set; }

        public Guid CallerUid { get; private set; }

        /// <summary>
        /// Locks the record for the caller; null when another caller holds it, whose lock
        /// <paramref name="lockInfo"/> then tells.
        /// </summary>
        public static ClientLock Lock(Guid recordUid, Guid sessionUid, Guid callerUid, out ILockInfo lockInfo)
        {
            lock (held)
            {
                ClientLock holder;
                if (held.TryGetValue(recordUid, out holder))
                {
                    lockInfo = holder;
                    return null;
                }
                holder = new ClientLock(recordUid, sessionUid, callerUid);
                held.Add(recordUid, holder);
                lockInfo = holder;
                return holder;
            }
        }

        /// <summary>Releases the lock; releasing it again does nothing.</summary>
        public void Unlock()
        {
            lock (held)
            {
                ClientLock holder;
                if (held.TryGetValue(RecordUid, out holder) && holder == this)
                {
                    held.Remove(RecordUid);
                }
            }
        }

        public void Dispose()
        {
            Unlock();
        }
    }
}
