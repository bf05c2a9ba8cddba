using System.Threading;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The base of the client's forms. It counts the forms alive, for the resource statistics.</summary>
    public class PrmForm : Form
    {
        public PrmForm()
        {
            ResourceTracker.Add();
        }

        /// <summary>Loads the help engine; this fragment holds no help, so there is nothing to load.</summary>
        public static void LoadHelp()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                ResourceTracker.Remove();
            }
            base.Dispose(disposing);
        }

        /// <summary>The number of client forms created and not yet disposed.</summary>
        public static class ResourceTracker
        {
            private static int resourceCount;

            public static int ResourceCount
            {
                get { return resourceCount; }
            }

            internal static void Add()
            {
                Interlocked.Increment(ref resourceCount);
            }

            internal static void Remove()
            {
                Interlocked.Decrement(ref resourceCount);
            }
        }
    }
}
