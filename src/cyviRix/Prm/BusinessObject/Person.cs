using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person (patient, user, contact). The table is keyed by PersonUid.
    /// </summary>
    public class Person : EntityObject
    {
    }
}
