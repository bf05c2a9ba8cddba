using System;
using System.Windows.Forms;

namespace cyviRix.Prm.Client.Interfaces
{
    /// <summary>The services the client's main window offers to the rest of the client.</summary>
    public interface IMainForm
    {
        ImageList MenuToolbarImageList { get; }

        int AllocatedFormsCount { get; }

        bool BackgroundSave { get; set; }

        void SetDefaultBatch(IWin32Window parent);

        void SetSyncingCache(bool inSync, string message);

        void RedrawDisplay();

        void ApplicationEndingException(Exception e);
    }
}
