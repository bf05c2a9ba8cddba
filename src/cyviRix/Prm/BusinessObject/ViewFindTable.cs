using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A row of the ViewFindTable view: a find table (lookup list) the list editor can show.
    /// </summary>
    public class ViewFindTable : EntityObject
    {
        /// <summary>
        /// The find table's id, which names the table a find control opens.
        /// </summary>
        public string Id
        {
            get { return GetColumnValue<string>("Id"); }
        }

        /// <summary>
        /// The display name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// The list editor folder the table is shown under.
        /// </summary>
        public string Folder
        {
            get { return GetColumnValue<string>("Folder"); }
        }

        /// <summary>
        /// True when the list editor shows the table.
        /// </summary>
        public bool ShowInListEditor
        {
            get { return GetColumnValue<bool>("ShowInListEditor"); }
        }

        /// <summary>
        /// True when the table is no longer in use.
        /// </summary>
        public bool Inactive
        {
            get { return GetColumnValue<bool>("Inactive"); }
        }
    }
}
