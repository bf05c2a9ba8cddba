using System;
using cyviRix.Framework.Context;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Framework.Locking
{
    /// <summary>Takes the record locks the client's screens need.</summary>
    public static class ClientLockHelper
    {
        /// <summary>
        /// Locks the visit's note for the caller; null when someone else is writing in it, whose
        /// lock <paramref name="lockInfo"/> then tells.
        /// </summary>
        public static ClientLock GetVisitNoteLock(ClientRuntimeContext runtimeContext, Visit visit, Guid sessionUid, Guid callerUid, out ILockInfo lockInfo, PrmForm owner)
        {
            return ClientLock.Lock(visit.VisitUid, sessionUid, callerUid, out lockInfo);
        }
    }
}
