using Neo.Core;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>The business object a form or control edits, with the context it lives in.</summary>
    public interface IPrmDataObject
    {
        EntityObject GO { get; }

        ObjectContext ObjectContext { get; }
    }
}
