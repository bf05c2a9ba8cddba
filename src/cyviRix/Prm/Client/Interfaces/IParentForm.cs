using System.Windows.Forms;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>An object working for a form.</summary>
    public interface IParentForm
    {
        /// <summary>The form; null when there is none.</summary>
        Form Form { get; }
    }
}
