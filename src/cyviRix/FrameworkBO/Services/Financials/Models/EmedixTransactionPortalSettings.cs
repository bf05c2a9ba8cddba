/*
 * Carries one transaction portal account: whether it is the Production or Test connection, and its
 * user name and URL.
 */
using System;

namespace cyviRix.FrameworkBO.Services.Financials.Models
{
    /// <summary>The account of one transaction portal connection.</summary>
    [Serializable]
    public class EmedixTransactionPortalSettings
    {
        public EmedixTransactionPortalConnectionMode Mode { get; set; }
        public string UserName { get; set; }
        public string Url { get; set; }
    }
}
