using System;
using System.Net;
using System.Text;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A note written on a <see cref="Message"/>.
    /// </summary>
    public class MessageNote : EntityObject
    {
        /// <summary>
        /// The message the note belongs to.
        /// </summary>
        public Guid MessageUid
        {
            get { return GetColumnValue<Guid>("MessageUid"); }
            set { SetColumnValue("MessageUid", value); }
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
            set { SetColumnValue("CreatedDateTime", value); }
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
        /// The note's key.
        /// </summary>
        public Guid MessageNoteUid
        {
            get { return GetColumnValue<Guid>("MessageNoteUid"); }
        }

        /// <summary>
        /// The user named by <see cref="CreatedByUid"/>, or null.
        /// </summary>
        public UserPRM CreatedBy
        {
            get { return GetRelatedObject<UserPRM>("CreatedByUid"); }
        }

        /// <summary>
        /// The note as a one-row table: when and by whom it was written, as a link calling
        /// <paramref name="editFunction"/>("&lt;note uid&gt;") (no link when null), then its text.
        /// <paramref name="rowAttributes"/> go into the row's tag (e.g. " bgcolor='white' ").
        /// </summary>
        public string GetNoteHTML(string editFunction, string rowAttributes)
        {
            UserPRM author = CreatedBy;
            string written = WebUtility.HtmlEncode(CreatedDateTime.ToString("g") + ", " + (author == null ? "[unknown user]" : author.InternalName));
            StringBuilder sb = new StringBuilder("<table width='100%' cellpadding='1' cellspacing='0'><tr" + rowAttributes + "><td class='std'>");
            if (editFunction != null)
            {
                sb.Append("<a href='#' title='Click here to edit this note' onclick='" + editFunction + "(\"" + MessageNoteUid + "\")'>" + written + "</a>");
            }
            else
            {
                sb.Append(written);
            }
            sb.Append("<br/>" + WebUtility.HtmlEncode(Note ?? "").Replace("\r\n", "<br/>").Replace("\n", "<br/>") + "<br/>");
            sb.Append("</td></tr></table>");
            return sb.ToString();
        }
    }
}
