using System;
using System.Data;

namespace cyviRix.Framework.Security
{
    /// <summary>The permissions of the logged-in person, as the server granted them.</summary>
    public class SecurityAccessControl
    {
        private readonly DataTable permissions;

        /// <param name="permissions">Rows of Permission (name), Allow (bool) and Mask (int).</param>
        public SecurityAccessControl(DataTable permissions)
        {
            this.permissions = permissions;
        }

        /// <summary>The named permission; one that was never granted is denied with an empty mask.</summary>
        public SecurityPermission GetPermission(string name)
        {
            foreach (DataRow row in permissions.Rows)
            {
                if (string.Equals((string)row["Permission"], name, StringComparison.OrdinalIgnoreCase))
                {
                    return new SecurityPermission((bool)row["Allow"], (int)row["Mask"]);
                }
            }
            return new SecurityPermission(false, 0);
        }
    }
}
