using System;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>
    /// Tells a subscriber that a business object of a type changed (uid, and what the notifier adds).
    /// </summary>
    public delegate void BusinessObjectUpdated(Type businessObject, Guid uid, params object[] parms);
}
