namespace cyviRix.Framework.Security
{
    /// <summary>Who logs in, and what the server said of the account at authentication.</summary>
    public class UserCredentials
    {
        public UserCredentials(string userName)
        {
            UserName = userName;
        }

        public UserCredentials(string userName, string password, string domain)
        {
            UserName = userName;
            Password = password;
            Domain = domain;
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }

        /// <summary>When set, the next login changes the password to <see cref="NewPassword"/>.</summary>
        public bool ForceChangePassword { get; set; }

        public string NewPassword { get; set; }

        public string SID { get; set; }

        /// <summary>Days until the password expires; negative when no expiry is near.</summary>
        public int PasswordExpirationInDays { get; set; } = -1;
    }
}
