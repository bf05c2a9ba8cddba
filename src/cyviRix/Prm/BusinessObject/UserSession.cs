using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// The login session of a user: one row per user, rewritten at every login.
    /// </summary>
    public class UserSession : EntityObject
    {
        /// <summary>
        /// The user (person uid).
        /// </summary>
        public Guid UserUid
        {
            get { return GetColumnValue<Guid>("UserUid"); }
            set { SetColumnValue("UserUid", value); }
        }

        /// <summary>
        /// The machine the session runs on.
        /// </summary>
        public string ComputerName
        {
            get { return GetColumnValue<string>("ComputerName"); }
            set { SetColumnValue("ComputerName", value); }
        }

        /// <summary>
        /// When the session started (local time).
        /// </summary>
        public DateTime SessionStartDate
        {
            get { return GetColumnValue<DateTime>("SessionStartDate"); }
            set { SetColumnValue("SessionStartDate", value); }
        }

        /// <summary>
        /// The session details as XML (login, user, OS, .NET, application server, version).
        /// </summary>
        public string SessionInfo
        {
            get { return GetColumnValue<string>("SessionInfo"); }
            set { SetColumnValue("SessionInfo", value); }
        }
    }
}
