using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Utilities
{
    /// <summary>
    /// Lays out a formatting template into a text control: each [Field] of the template is
    /// replaced by the visit's or patient's data. Restricted chart items are left out.
    /// </summary>
    public class TemplateInterpreter
    {
        public TemplateInterpreter()
        {
            RestrictedPatientItems = new List<Guid>();
        }

        /// <summary>Uids of the chart items that must not be printed.</summary>
        public List<Guid> RestrictedPatientItems { get; set; }

        /// <summary>
        /// Lays out the visit's note: [PatientName], [VisitName], [VisitDate], [Instructions],
        /// [EducationComments], [Plan], [Medications], [FollowUp]; sections the options hide stay
        /// empty. The text replaces the control's unless <paramref name="append"/>.
        /// </summary>
        public void Interpret(ListFormattingTemplate template, Guid visitUid, IPrmTextControl textControl, RPNOptions options, ObjectContext objectContext, bool append, bool includeComments)
        {
            Visit visit = objectContext.GetObjectFromTable<Visit>(visitUid);
            Person patient = objectContext.GetObjectFromTable<Person>(visit.PatientUid);
            List<VisitComment> comments = visit.VisitCommentVisit.Where(c => !RestrictedPatientItems.Contains(c.VisitCommentUid)).OrderBy(c => c.DisplayOrder).ToList();
            var fields = new Dictionary<string, string>
            {
                { "PatientName", patient == null ? "" : patient.FullName },
                { "VisitName", visit.VisitName },
                { "VisitDate", visit.VisitDate.ToShortDateString() },
                { "Instructions", includeComments ? Comments(comments, c => c.PatientInstruction) : "" },
                { "EducationComments", includeComments ? Comments(comments, c => c.EduFormComment) : "" },
                { "Plan", includeComments ? Comments(comments, c => c.PlanComment) : "" },
                { "Medications", string.Join(Environment.NewLine, visit.RelVisitMedicationVisit
                    .Where(m => !m.IsDelete && !RestrictedPatientItems.Contains(m.RelVisitMedicationUid))
                    .Select(m => m.MedicationName + (string.IsNullOrEmpty(m.Sig) ? "" : " - " + m.Sig))) },
                { "FollowUp", string.Join(Environment.NewLine, visit.GetRecallsForAppointment()
                    .Select(r => string.Join(" ", new[] { r.ReturnDateDisplayText, r.PrnText, r.SymptomText }.Where(t => !string.IsNullOrWhiteSpace(t))))) }
            };
            StringBuilder text = new StringBuilder(template.Template ?? "");
            foreach (KeyValuePair<string, string> field in fields)
            {
                text.Replace("[" + field.Key + "]", options.Shows(field.Key) ? field.Value : "");
            }
            textControl.Text = (append ? textControl.Text : "") + text;
        }

        /// <summary>
        /// Puts the header template, with [PatientName] and [PrintDate] filled in, above the text,
        /// and the page number where the template asks for it ("Top" or "Bottom").
        /// </summary>
        public void InterpretHeader(ListFormattingTemplate header, Guid patientUid, IPrmTextControl textControl, string pageNumberLocation, string pageNumberStyle, bool suppressLogo, string title, string subtitle)
        {
            Person patient = header.Context.GetObjectFromTable<Person>(patientUid);
            string headerText = (header.Template ?? "")
                .Replace("[PatientName]", patient == null ? "" : patient.FullName)
                .Replace("[PrintDate]", DateTime.Today.ToShortDateString());
            string pageNumber = string.IsNullOrEmpty(pageNumberStyle) ? "Page 1" : pageNumberStyle.Replace("#", "1");
            string text = headerText + Environment.NewLine + textControl.Text;
            if (string.Equals(pageNumberLocation, "Top", StringComparison.OrdinalIgnoreCase))
            {
                text = pageNumber + Environment.NewLine + text;
            }
            else if (string.Equals(pageNumberLocation, "Bottom", StringComparison.OrdinalIgnoreCase))
            {
                text = text + Environment.NewLine + pageNumber;
            }
            textControl.Text = text;
        }

        private static string Comments(IEnumerable<VisitComment> comments, Func<VisitComment, string> field)
        {
            return string.Join(Environment.NewLine, comments.Select(field).Where(t => !string.IsNullOrEmpty(t)).Select(cyviRix.Framework.RTF.RTF.Rtf2Text));
        }
    }
}
