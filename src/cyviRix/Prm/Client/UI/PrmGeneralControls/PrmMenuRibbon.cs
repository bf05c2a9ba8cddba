using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls
{
    /// <summary>
    /// The ribbon a screen shows instead of its menu strip: a row of the screen's ribbon tool bars,
    /// with a menu of its sliders.
    /// </summary>
    public class PrmMenuRibbon : UserControl
    {
        private readonly FlowLayoutPanel bars = new FlowLayoutPanel { Name = "bars", Dock = DockStyle.Fill };

        public PrmMenuRibbon(PrmDOForm form, string name)
        {
            Name = name;
            Height = 64;
            Controls.Add(bars);
        }

        /// <summary>The menu the sliders add their items to.</summary>
        public PrmToolStripMenuItem SlidersMenu { get; set; }

        /// <summary>The tool bar that has the focus when the ribbon opens.</summary>
        public Control FocusButton { get; private set; }

        /// <summary>Adds a tool bar; <paramref name="hasFocus"/> makes it the one with the focus.</summary>
        public void AddButton(Control ribbonButton, bool hasFocus)
        {
            bars.Controls.Add(ribbonButton);
            if (hasFocus)
            {
                FocusButton = ribbonButton;
            }
        }

        /// <summary>Finishes the ribbon once it is on its form: the tool bar with the focus comes first.</summary>
        public void CompleteInitialize()
        {
            if (FocusButton != null)
            {
                bars.Controls.SetChildIndex(FocusButton, 0);
            }
        }
    }
}
