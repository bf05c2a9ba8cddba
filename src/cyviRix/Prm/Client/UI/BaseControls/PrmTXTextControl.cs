using cyviRix.Prm.Client.Interfaces;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>The client's rich text control; nothing in this fragment calls it.</summary>
    public class PrmTXTextControl : IPrmTextControl
    {
    }
}
