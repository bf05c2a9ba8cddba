using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// An application user. The table is keyed by the user's PersonUid.
    /// </summary>
    [EntityTable("UserPRM", PrimaryKey = "PersonUid")]
    public class UserPRM : EntityObject
    {
        /// <summary>
        /// The user's settings XML (root element Settings), or null.
        /// </summary>
        public string Settings
        {
            get { return GetColumnValue<string>("Settings"); }
            set { SetColumnValue("Settings", value); }
        }

        public System.Guid PersonUid
        {
            get { return GetColumnValue<System.Guid>("PersonUid"); }
        }

        /// <summary>
        /// The name the application knows the user by.
        /// </summary>
        public string InternalName
        {
            get { return GetColumnValue<string>("InternalName"); }
        }

        /// <summary>
        /// The person who is the user.
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PersonUid"); }
        }
    }
}
