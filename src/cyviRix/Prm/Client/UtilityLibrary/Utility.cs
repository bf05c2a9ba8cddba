using System.Windows.Forms;

namespace cyviRix.Prm.Client.UtilityLibrary
{
    /// <summary>Small helpers of the client's user interface.</summary>
    public static class Utility
    {
        /// <summary>True while the key is held down; modifier keys (Ctrl, Shift, Alt) are read from the keyboard state.</summary>
        public static bool IsKeyPressed(Keys key)
        {
            Keys modifier = key == Keys.ControlKey ? Keys.Control : key == Keys.ShiftKey ? Keys.Shift : key == Keys.Menu ? Keys.Alt : key;
            return (Control.ModifierKeys & modifier) == modifier;
        }
    }
}
