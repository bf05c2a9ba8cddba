using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// Who pays an account.
    /// </summary>
    public class AccountResponsibleParty : EntityObject
    {
    }
}
