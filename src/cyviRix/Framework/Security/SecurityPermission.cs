using cyviRix.Framework;

namespace cyviRix.Framework.Security
{
    /// <summary>One permission: whether it is allowed and the mask of the operations it covers.</summary>
    public class SecurityPermission
    {
        public SecurityPermission(bool allow, int mask)
        {
            Allow = allow;
            Mask = mask;
        }

        public bool Allow { get; private set; }

        public int Mask { get; private set; }

        /// <summary>The operations the permission allows.</summary>
        public static implicit operator SecurityMask(SecurityPermission permission)
        {
            return new SecurityMask(permission.Allow, permission.Mask);
        }
    }
}
