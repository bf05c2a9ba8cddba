using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.EduForm
{
    /// <summary>The education forms scheduled for a visit.</summary>
    public static class ControlScheduledEduForms
    {
        /// <summary>The names of the forms (not deleted) that have no content to print, one a line; "" when all have.</summary>
        public static string GetEduFormsLackingContent(IList<VisitEduForm> visitEduForms)
        {
            return string.Join(Environment.NewLine, visitEduForms
                .Where(v => !v.IsDelete)
                .Select(v => v.EduForm)
                .Where(f => f != null && (f.Attachment == null || f.Attachment.RawAttachment == null || f.Attachment.RawAttachment.IsDBNullValue("AttachmentContent")))
                .Select(f => f.Name));
        }

        /// <summary>Tells the user which forms could not be printed.</summary>
        public static void DisplayEduFormNoContentMsg(string missingForms)
        {
            MessageBox.Show("These education forms have no content and were not printed:" + Environment.NewLine + missingForms,
                "Education Forms", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Marks the form printed today.</summary>
        public static void EduFormHasBeenPrinted(ObjectContext objectContext, VisitEduForm visitEduForm)
        {
            visitEduForm.PrintedDate = DateTime.Now;
        }
    }
}
