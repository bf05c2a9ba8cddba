using System.Collections.Generic;
using System.Linq;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>The desktop's notes: the user's incomplete notes and the notes forwarded to the user for approval, as the user's note filter asks.</summary>
    public class ControlNote : ControlDesktopBrowser
    {
        public ControlNote(FormDesktop form)
        {
            Name = "controlNote";
            AddHandlers(form, (f, c) => new Web.External.Desktop.Note(f, c));
        }

        /// <summary>The user's note filter; null when the user has none.</summary>
        public ListNoteFilter NoteFilter { get; private set; }

        /// <summary>The approvals asked of the user that are given.</summary>
        public int NotesCountApproved { get; private set; }

        /// <summary>The approvals asked of the user that are not given yet.</summary>
        public int NotesCountUnapproved { get; private set; }

        protected override object LoadEntityList(ObjectContext context, IDesktopControl_RefreshReasons reason)
        {
            NoteFilter = new ObjectFactory<ListNoteFilter>(context).FindFirst("UserUid = {0}", CurrentUserUid);
            if (NoteFilter == null)
            {
                return null;
            }
            IEntityObjectList<VisitCoSign> approvals = new ObjectFactory<VisitCoSign>(context).Find("CosignUid = {0}", CurrentUserUid);
            NotesCountApproved = approvals.Count(a => a.IsApproved == VisitCoSign.IsApproveds.Approved);
            NotesCountUnapproved = approvals.Count - NotesCountApproved;

            List<string> parts = new List<string>();
            if (NoteFilter.ShowIncomplete)
            {
                parts.Add("(ProviderUid = {0} AND IsCompleted = false)");
            }
            if (NoteFilter.ShowApproval)
            {
                parts.Add("CosignProviderUid = {0}");
            }
            return parts.Count == 0
                ? new EntityObjectList<ViewVisitNote>()
                : new ObjectFactory<ViewVisitNote>(context).Find(string.Join(" OR ", parts), CurrentUserUid);
        }
    }
}
