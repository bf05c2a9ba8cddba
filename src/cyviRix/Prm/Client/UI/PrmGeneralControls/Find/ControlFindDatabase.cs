using System;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Find
{
    /// <summary>Lookups for choosing the database to log in to.</summary>
    public static class ControlFindDatabase
    {
        /// <summary>The account this program runs under, and its domain.</summary>
        public static void GetLoggedOnUser(ref string user, ref string domain)
        {
            user = Environment.UserName;
            domain = Environment.UserDomainName;
        }
    }
}
