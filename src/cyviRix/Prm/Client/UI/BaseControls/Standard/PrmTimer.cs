/*
 * A WinForms timer that registers itself with the component container it is given.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.UI.BaseControls.Standard
{
    public class PrmTimer : Timer
    {
        public PrmTimer(IContainer container)
            : base(container)
        {
        }
    }
}
