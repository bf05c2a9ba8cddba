using Neo.Core;

namespace cyviRix.Prm.Client.Data
{
    /// <summary>
    /// A business object handed to an editor.
    /// </summary>
    public class PrmDataObject
    {
        /// <summary>The object <paramref name="entity"/> for an editor.</summary>
        public PrmDataObject(EntityObject entity)
        {
            EntityObject = entity;
        }

        /// <summary>The object edited.</summary>
        public EntityObject EntityObject { get; private set; }
    }
}
