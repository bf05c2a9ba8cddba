using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A business object handed to a form or control to edit; the edits stay in the object's context.</summary>
    public class PrmDataObject : IPrmDataObject
    {
        public PrmDataObject(EntityObject dataObject)
        {
            GO = dataObject;
        }

        /// <summary>The business object.</summary>
        public EntityObject GO { get; private set; }

        public ObjectContext ObjectContext
        {
            get { return GO == null ? null : GO.Context; }
        }
    }
}
