using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.DocumentLinking
{
    /// <summary>Links scanned documents of a folder to patients (the linking screen is not part of this fragment).</summary>
    public class ControlDocumentLinking : PrmDOUserControl
    {
        public ControlDocumentLinking(Guid documentLinkingFolderTypeUid)
        {
            DocumentLinkingFolderTypeUid = documentLinkingFolderTypeUid;
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Folder " + documentLinkingFolderTypeUid });
        }

        public Guid DocumentLinkingFolderTypeUid { get; private set; }

        /// <summary>Opens the document linking of the folder type in a window of its own.</summary>
        public static void DocumentLinking(Guid documentLinkingFolderTypeUid)
        {
            PrmForm.ReturnStartThreadedForm(typeof(FormDocumentLinking), new object[] { documentLinkingFolderTypeUid });
        }
    }
}
