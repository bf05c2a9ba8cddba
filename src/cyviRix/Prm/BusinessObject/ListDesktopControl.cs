using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A control of the desktop (the calendar, the message list ...), with how often it refreshes.
    /// </summary>
    public class ListDesktopControl : EntityObject
    {
        /// <summary>
        /// The control's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// Seconds between refreshes; 0 or less: the default.
        /// </summary>
        public int RefreshInterval
        {
            get { return GetColumnValue<int>("RefreshInterval"); }
            set { SetColumnValue("RefreshInterval", value); }
        }

        /// <summary>
        /// The control's uid.
        /// </summary>
        public Guid DesktopControlUid
        {
            get { return GetColumnValue<Guid>("DesktopControlUid"); }
        }
    }
}
