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
    }
}
