using System;
using System.Collections.Generic;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.Print;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.EduForm
{
    /// <summary>Prints the education forms given to patients.</summary>
    public class EduFormPrint
    {
        /// <summary>
        /// True when the form was printed for the patient within its recurrence interval before
        /// the date, as the fetch LoadEduFormInformationPrintedDate loaded it into the context.
        /// </summary>
        public bool InRecurrenceInterval(ObjectContext objectContext, Guid eduFormUid, DateTime date)
        {
            ListEduForm eduForm = new ListEduFormFactory(objectContext).FindObject(eduFormUid);
            EduFormInformationPrintedDate printed = objectContext.GetObjectFromTable<EduFormInformationPrintedDate>(eduFormUid, ObjectContext.LoadRules.CurrentCache);
            if (eduForm == null || eduForm.RecurrenceInterval <= 0 || printed == null || !printed.LastPrintedDate.HasValue)
            {
                return false;
            }
            return printed.LastPrintedDate.Value.Date > date.Date.AddDays(-eduForm.RecurrenceInterval);
        }

        /// <summary>
        /// Prints the forms of the visit education forms; the handler is told of each form printed
        /// and of each that has no content to print.
        /// </summary>
        public void Print(ObjectContext objectContext, List<Guid> visitEduFormUids, IPrintActionCompletionHandler handler, PrintUtilities printUtilities, Guid printerUid, bool silent)
        {
            VisitEduFormFactory factory = new VisitEduFormFactory(objectContext);
            foreach (Guid uid in visitEduFormUids)
            {
                VisitEduForm visitEduForm = factory.FindObject(uid);
                ListEduForm eduForm = visitEduForm == null ? null : visitEduForm.EduForm;
                RawAttachment content = eduForm == null || eduForm.Attachment == null ? null : eduForm.Attachment.RawAttachment;
                if (content == null || content.IsDBNullValue("AttachmentContent"))
                {
                    handler.PrintActionFailed(uid, new ActionResult("The education form has no content."));
                    continue;
                }
                printUtilities.PrintDocument(eduForm.Name, content.AttachmentContent);
                handler.PrintActionCompleted(uid);
            }
        }
    }
}
