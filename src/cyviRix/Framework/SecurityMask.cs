namespace cyviRix.Framework
{
    /// <summary>
    /// The operations a permission allows on a table: its mask's bits Select (1), New (2),
    /// Modify (4) and Delete (8), all of them void when the permission is denied.
    /// </summary>
    public class SecurityMask
    {
        public SecurityMask(bool allow, int mask)
        {
            Mask = allow ? mask : 0;
        }

        public int Mask { get; private set; }

        public bool Select
        {
            get { return (Mask & 1) != 0; }
        }

        public bool New
        {
            get { return (Mask & 2) != 0; }
        }

        public bool Modify
        {
            get { return (Mask & 4) != 0; }
        }

        public bool Delete
        {
            get { return (Mask & 8) != 0; }
        }
    }
}
