using System;
using System.Data;
using System.Xml;
using cyviRix.Framework;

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

        /// <summary>The permissions as XML: a SecurityAccessControl root with a Permission element (name, allow, mask) each.</summary>
        public XmlDocument Xml
        {
            get
            {
                var document = new XmlDocument();
                XmlElement root = document.CreateElement("SecurityAccessControl");
                document.AppendChild(root);
                foreach (DataRow row in permissions.Rows)
                {
                    XmlElement permission = document.CreateElement("Permission");
                    permission.SetAttribute("name", (string)row["Permission"]);
                    permission.SetAttribute("allow", row["Allow"].ToString());
                    permission.SetAttribute("mask", row["Mask"].ToString());
                    root.AppendChild(permission);
                }
                return document;
            }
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

        /// <summary>True when every permission of the list (separated by ";") is allowed.</summary>
        public bool ValidateAllowAccess(object owner, string permissionNames)
        {
            foreach (string name in permissionNames.Split(';'))
            {
                if (!GetPermission(name.Trim()).Allow)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>What the user may do with the rows of a find table (its permission is named after the table).</summary>
        public SecurityMask GetFindTablePermission(string findTable)
        {
            return GetPermission(findTable);
        }

        /// <summary>True when the user may do each asked operation (create, modify, delete) on the find table's rows.</summary>
        public bool ValidateFindTablePermssion(object owner, string findTable, bool isNew, bool modify, bool delete)
        {
            SecurityMask mask = GetFindTablePermission(findTable);
            return (!isNew || mask.New) && (!modify || mask.Modify) && (!delete || mask.Delete);
        }

        /// <summary>True when the right is granted; otherwise, unless <paramref name="silent"/>, the user is told so.</summary>
        public bool ValidateAllowAccess(System.Windows.Forms.IWin32Window owner, string right, bool silent)
        {
            bool allowed = GetPermission(right).Allow;
            if (!allowed && !silent)
            {
                System.Windows.Forms.MessageBox.Show(owner, "You do not have the right '" + right + "'.", "Access denied");
            }
            return allowed;
        }
    }
}
