using System;

namespace cyviRix.Framework.Security
{
    /// <summary>The users the system itself acts as.</summary>
    public static class KnownUser
    {
        private static readonly Guid systemUser = new Guid("00000000-0000-0000-0000-000000000001");

        /// <summary>The uid recorded for changes the system makes on its own (e.g. automatic message routing).</summary>
        public static Guid SystemUser
        {
            get { return systemUser; }
        }
    }
}
