using System;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>A control that tells whether it holds unsaved changes.</summary>
    public interface IPrmControl
    {
        event EventHandler ModifiedChanged;

        bool Modified { get; }
    }
}
