using System;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Fullnote;

namespace cyviRix.Prm.Client.UI.FNC
{
    /// <summary>The base of the note composer's controls.</summary>
    public class ControlNoteBase : PrmUserControl
    {
        /// <summary>Opens the note composer on a note of the type (Guid.Empty: a new one) at the location and service site.</summary>
        public static void OpenNoteProviderServiceSite(PrmDOForm parentForm, Guid noteTypeUid, Guid noteUid, Guid locationUid, Guid serviceSiteUid)
        {
            PrmForm.ReturnStartThreadedForm(typeof(FormFullNote), new object[] { noteTypeUid, noteUid, locationUid, serviceSiteUid });
        }
    }
}
