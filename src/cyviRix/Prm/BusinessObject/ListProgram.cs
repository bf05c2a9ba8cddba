using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A program patients take part in.
    /// </summary>
    public class ListProgram : EntityObject
    {
        /// <summary>
        /// The program's uid.
        /// </summary>
        public Guid ProgramUid
        {
            get { return GetColumnValue<Guid>("ProgramUid"); }
        }

        /// <summary>
        /// The program's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }
    }
}
