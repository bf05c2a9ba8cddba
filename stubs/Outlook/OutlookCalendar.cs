// Stand-in for Microsoft Outlook's calendar, which the client updates over COM (Outlook cannot run
// here). It records the appointments it is sent, by their uid, as Outlook would keep them.
using System;
using System.Collections.Generic;

namespace Outlook
{
    /// <summary>The user's Outlook calendar: the appointments synced to it, by uid.</summary>
    public static class OutlookCalendar
    {
        private static readonly Dictionary<Guid, string> items = new Dictionary<Guid, string>();

        /// <summary>Adds or updates the appointment (subject, start and end).</summary>
        public static void Save(Guid uid, string subject, DateTime start, DateTime end)
        {
            lock (items)
            {
                items[uid] = subject + "|" + start.ToString("s") + "|" + end.ToString("s");
            }
        }

        /// <summary>The appointment as it was last saved; null when it never was.</summary>
        public static string Find(Guid uid)
        {
            lock (items)
            {
                string item;
                return items.TryGetValue(uid, out item) ? item : null;
            }
        }
    }
}
