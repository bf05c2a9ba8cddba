using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>
    /// The business object an edit dialog works on.
    /// </summary>
    public class PrmDataObject
    {
        public PrmDataObject(EntityObject entity)
        {
            GO = entity;
        }

        /// <summary>The business object.</summary>
        public EntityObject GO { get; private set; }
    }
}
