using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The business object an edit form or control is given to show and edit.</summary>
    public class PrmDataObject
    {
        public PrmDataObject(EntityObject entityObject)
        {
            EntityObject = entityObject;
        }

        /// <summary>The object edited; it is saved through its own context.</summary>
        public EntityObject EntityObject { get; private set; }
    }
}
