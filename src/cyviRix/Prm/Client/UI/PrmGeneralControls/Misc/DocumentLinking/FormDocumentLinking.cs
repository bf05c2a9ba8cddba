/*
 * Window hosting a folder type's document-linking control in its content panel; Close shuts it.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.PrmGeneralControls.Misc.DocumentLinking
{
    /// <summary>The window of the document linking of a folder type.</summary>
    public class FormDocumentLinking : FormClose
    {
        /// <summary>
        /// The single Guid parameter matches the one-element object array that
        /// ControlDocumentLinking.DocumentLinking passes to ReturnStartThreadedForm.
        /// </summary>
        public FormDocumentLinking(Guid documentLinkingFolderTypeUid)
        {
            Name = "FormDocumentLinking";
            Text = "Document Linking";
            toolStripContainer.ContentPanel.Controls.Add(new ControlDocumentLinking(documentLinkingFolderTypeUid) { Dock = DockStyle.Fill });
            buttonClose.Click += (sender, e) => Close();
        }
    }
}
