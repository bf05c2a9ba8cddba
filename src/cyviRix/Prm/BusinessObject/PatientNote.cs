using System;
using cyviRix.Framework.RTF;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A note on a patient.
    /// </summary>
    public class PatientNote : EntityObject
    {
        /// <summary>
        /// The note's uid.
        /// </summary>
        public Guid PatientNoteUid
        {
            get { return GetColumnValue<Guid>("PatientNoteUid"); }
        }

        /// <summary>
        /// The patient the note is about.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The user who wrote the note.
        /// </summary>
        public Guid CreatedByUid
        {
            get { return GetColumnValue<Guid>("CreatedByUid"); }
            set { SetColumnValue("CreatedByUid", value); }
        }

        /// <summary>
        /// When the note was written.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
        }

        /// <summary>
        /// The note text (RTF, may carry handwriting ink).
        /// </summary>
        public string Note
        {
            get { return GetColumnValue<string>("Note"); }
            set { SetColumnValue("Note", value); }
        }

        /// <summary>
        /// The user who wrote the note.
        /// </summary>
        public Person CreatedBy
        {
            get { return GetRelatedObject<Person>("CreatedByUid"); }
        }

        /// <summary>
        /// The note as HTML: when and by whom (a link calling <paramref name="editFunction"/> with
        /// the note's uid, when given), then the text; a handwritten note shows its ink picture.
        /// </summary>
        public string GetNoteHTML(string editFunction)
        {
            string heading = CreatedDateTime.ToString("g") + ", " + (CreatedBy == null ? "" : CreatedBy.FullName);
            if (editFunction != null)
            {
                heading = "<a href='#' onclick='" + editFunction + "(\"" + PatientNoteUid + "\"); init1();'>" + heading + "</a>";
            }
            string body = RTF.isRtfInk(Note)
                ? "<image src='..\\Prm.Client\\cyviRix.Prm.Client.Web.PageHandlers.RtfInk.aspx?Uid=" + PatientNoteUid + "&Type=PatientNote'/>"
                : System.Net.WebUtility.HtmlEncode(RTF.Rtf2Text(Note) ?? "").Replace(Environment.NewLine, "<br/>");
            return "<FONT size=1>" + heading + "</FONT><br/>" + body;
        }
    }
}
