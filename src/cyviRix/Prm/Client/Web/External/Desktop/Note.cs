/*
 * Renders the desktop browser's list of ViewVisitNote rows as HTML for a page hosted in the
 * desktop, and serves the calls that page makes back: opening a note, opening a patient summary
 * and showing a visit context menu. NotesHTML and NotesHTMLPrint both go through GetNoteHTML,
 * which reads the entity list together with the NoteFilter of the browser cast to ControlNote.
 * That filter decides whether the "last modified" line and the approval rows appear. GetHeaderText
 * joins IncompleteNoteCount and ApprovalNoteCount into the print heading. Each link and menu arrow
 * carries the visit uid as the string that ViewExistingNote and ShowContextMenu parse.
 */
using System;
using System.Drawing;
using System.Text;
using System.Web;
using System.Windows.Forms;
using Neo.Core;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using MainMenu = cyviRix.Prm.Client.UI.MainMenu;


/// <summary>
/// Desktop.Note
/// </summary>
namespace cyviRix.Prm.Client.Web.External.Desktop
{
    /// <summary>
    /// ExternalDesktopHandler
    /// </summary>
    public class Note : ExternalDesktopHandler
    {
        /// <summary>
        /// One menu is reused for every ShowContextMenu call. It is built in the constructor,
        /// registered with the components container and disposed in Dispose.
        /// </summary>
        private PrmContextMenu contextMenu;

        #region constructors and destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Note"/> class.
        /// </summary>
        /// <param name="parentForm">Form that has this control.</param>
        /// <param name="parentControl">Control that invokes this object.</param>
        public Note(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // Registers the menu with the handler's components container and gives it the
            // application's shared menu/toolbar image list, so menu items can show those icons.
            this.contextMenu = new PrmContextMenu(this.components);
            this.contextMenu.ImageList = PrmApplication.ApplicationContext.MenuToolbarImageList;
        }

        /// <summary>
        /// Dispose of object resources.
        /// </summary>
        /// <remarks>Overriding the dispose method here could generate
        /// unneeded overrides in objects this change is missed or missing.
        /// </remarks>
        public override void Dispose()
        {
            // Disposes the menu only if something else has not already disposed it, and does so
            // before the base class releases its own resources.
            if (!this.contextMenu.IsDisposed)
            {
                this.contextMenu.Dispose();
            }

            base.Dispose();
        }
        #endregion constructors and destructor

        #region methods
        /// <summary>
        /// Open the one page summary screen on the patient.
        /// </summary>
        /// <param name="sPersonUid">Uid of the person</param>
        public void OpenOnePageSummary(string sPersonUid)
        {
            // new Guid throws if the string from the page is not a well-formed Guid. That happens
            // before any screen opens.
            MainMenu.OnePageSummary(this.parentForm, new Guid(sPersonUid));
        }

        /// <summary>
        /// View note.
        /// </summary>
        /// <param name="sVisitUid">Uid of the note to load.</param>
        public void ViewExistingNote(string sVisitUid)
        {
            // Loads the visit through a VisitFactory on this handler's object context, then opens
            // the full note composer on the visit's patient, appointment and visit. A visit whose
            // AppointmentUid column is DB null passes Guid.Empty instead of reading the column.
            Visit visit = new VisitFactory(this.objectContext).FindObject(new Guid(sVisitUid));
            MainMenu.OpenFullNoteComposer(this.parentForm, visit.PatientUid, visit.IsDBNullValue("AppointmentUid") ? Guid.Empty : visit.AppointmentUid, visit.VisitUid);
        }
        #endregion

        /// <summary>
        /// Build HTML values for note entities.
        /// </summary>
        /// <param name="bForPrinting">bool</param>
        /// <returns>HTML notes</returns>
        private string GetNoteHTML(bool bForPrinting)
        {
            // The "as" cast yields null when the browser holds a list of another type or no list
            // at all. That case returns a plain message, not markup.
            IEntityObjectList<ViewVisitNote> workingEntityList = this.desktopBrowser.EntityList as IEntityObjectList<ViewVisitNote>;
            if (workingEntityList == null)
            {
                return "Notes not loaded";
            }

            // The cast to ControlNote throws InvalidCastException for any other browser type.
            // Through NotesHTML that exception becomes the server-error table. A null filter
            // yields an empty string.
            ListNoteFilter NoteFilter = ((ControlNote)this.desktopBrowser).NoteFilter;
            if (NoteFilter == null)
            {
                return string.Empty;
            }

            if (workingEntityList.Count == 0)
            {
                return "No messages match the selected criteria";
            }

            // Starts at true because it is flipped before each row, so rows alternate white,
            // whitesmoke, white, and so on, beginning with white.
            bool toggle = true;
            // Orders the list before the loop so rows follow the browser's current sort column and
            // direction. With no sort column the list keeps its existing order.
            string sortColumnName = this.desktopBrowser.SortColumn;
            if (!string.IsNullOrEmpty(sortColumnName))
            {
                workingEntityList.Sort(sortColumnName, this.desktopBrowser.SortDirection);
            }

            StringBuilder html = new StringBuilder();
            string sID;
            int i = 0;

            if (workingEntityList.Count > 0 && bForPrinting)
            {
                // Only the printed version gets a heading. For example, with both filter options
                // on, 3 incomplete notes and 2 approval notes it reads "3 Incomplete Note(s) / 2
                // Approval Note(s)".
                html.Append("<H4>" + this.GetHeaderText() + "</H4>");
            }

            foreach (ViewVisitNote note in workingEntityList)
            {
                toggle = !toggle;
                
                // Separator line
                sID = "v" + i++;
                // Each row is its own table with id "v0", "v1", and so on. The id is later handed
                // to showContextMenu so the script can find the row that was clicked.
                html.Append(
                    "<table id='" + sID + "' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0' " +
                    "onmouseover=\"EnableAlphaFilter(this);\" onmouseout=\"DisableAlphaFilter(this);\"" + (toggle ? " bgcolor='whitesmoke'" : "bgcolor='white'") + ">" +
                    "<col width='16'><col width='25'><col width='25'/><col width='10'/><col/>");

                html.Append("<tr valign='top'><td colspan='3'>");
                if (bForPrinting)
                {
                    html.Append("<span class='std'>" + note.VisitDate.ToString("d") + "</span><br/>");
                }
                else
                {
                    // On screen the visit date becomes a link that calls ViewExistingNote through
                    // the page's cyviRix.Note object with this visit's uid. The printed version
                    // shows plain text.
                    html.Append("<a href='#' title='Click here to open this note' onclick='cyviRix.Note.ViewExistingNote(\"" + note.VisitUid.ToString() + "\")'>" + note.VisitDate.ToString("d") + "</a><br/>");
                }

                html.Append(note.IsCompleted ? "completed" : "incomplete");
                html.Append("</td><td/><td>");

                // The patient's full name is HTML-encoded once and used in both the print and the
                // link branch.
                string sPatient = System.Web.HttpUtility.HtmlEncode(note.Patient.Person.FullName);
                if (bForPrinting)
                {
                    html.Append("<span class='std'>" + sPatient + "</span>");
                }
                else
                {
                    // The patient link sends the patient uid to the page's
                    // cyviRix.Common.NavigateToDemographic.
                    html.Append("<a href='#' title='Click here to view this patient''s demographics' onclick='cyviRix.Common.NavigateToDemographic(\"" + note.PatientUid.ToString() + "\")'>" + sPatient + "</a>");
                }

                html.Append("&#xa0;(");
                // Birthdate and medical record number each print "?" when their column is DB null.
                // A note with neither shows "(?, ?)" after the name.
                if (note.IsDBNullValue("Birthdate"))
                {
                    html.Append("?, ");
                }
                else
                {
                    html.Append(note.Birthdate.ToString("d") + ", ");
                }

                if (note.IsDBNullValue("MedicalRecordNumber"))
                {
                    html.Append("?");
                }
                else
                {
                    html.Append(System.Web.HttpUtility.HtmlEncode(note.MedicalRecordNumber));
                }

                html.Append(")&#xa0;");

                if (!bForPrinting)
                {
                    // The arrow image, shown on screen only, passes the visit uid and the row id
                    // to the page's showContextMenu script.
                    html.Append("<img src='../images/moreArrow.gif' width='19' height='13' class='handCursor' onclick='showContextMenu(\"" + note.VisitUid.ToString() + "\", \"" + sID + "\")'/>");
                }

                html.Append("<br/>");

                // The reason line is written only when the note has an appointment and its Reason
                // is not the empty string.
                if (!note.IsDBNullValue("AppointmentUid") && note.Reason != string.Empty)
                {
                    html.Append(System.Web.HttpUtility.HtmlEncode(note.Reason) + "<br/>");
                }

                // The modifier line is shown only for notes that are not completed, and only when
                // the filter asks for incomplete notes.
                if (!note.IsCompleted && NoteFilter.ShowIncomplete)
                {
                    // Last modified by <name> at <time>
                    html.Append("<span class='std'>[last modified by ");
                    if (note.IsDBNullValue("LastModifiedByUid"))
                    {
                        html.Append("Unknown");
                    }
                    else
                    {
                        // The modifier is looked up one note at a time with a UserPRMFactory on
                        // the note's own context. If no user is found, the name is left blank and
                        // only " at <time>" follows.
                        UserPRMFactory userFactory = new UserPRMFactory(note.Context);
                        UserPRM user = userFactory.FindObject(note.LastModifiedByUid);
                        if (user != null)
                        {
                            html.Append(System.Web.HttpUtility.HtmlEncode(user.Person.FullName));
                        }
                    }

                    html.Append(" at " + note.LastModifiedDate.ToString() + "]</span>");
                }

                html.Append("</td></tr>");

                if (NoteFilter.ShowApproval)
                {
                    // When approvals are shown, the note's co-sign records are read sorted by
                    // ForwardDate, oldest first. The "Approval Provision" heading is written once,
                    // before the first record.
                    IEntityObjectList<VisitCoSign> workingEntityListVisitCoSign = note.VisitCoSignVisit.GetSortedList("ForwardDate", SortDirection.Ascending);
                    if (workingEntityListVisitCoSign.Count > 0)
                    {
                        // Visit Cosignature
                        html.Append("<tr valign='top' class='std'><td/><td colspan='4'><b>Approval Provision</b><br/></td></tr>");
                        foreach (VisitCoSign visitCoSign in workingEntityListVisitCoSign)
                        {
                            html.Append(
                                "<tr valign='top' class='std'><td colspan='2'/><td colspan='3'>" +
                                "Forwarded by <b>" + System.Web.HttpUtility.HtmlEncode(visitCoSign.Completed.FullName) + "</b> on " + visitCoSign.ForwardDate.ToString("d") + "</br>");
                            // Each record is shown in one of three states: Approved shows the
                            // approver and the last-modified time, PendingCompletion names the
                            // co-signer, and any other value reads as pending approval.
                            if (visitCoSign.IsApproved == VisitCoSign.IsApproveds.Approved)
                            {
                                html.Append("Approved by <b>" + System.Web.HttpUtility.HtmlEncode(visitCoSign.Cosign.FullName) + "</b> on " + visitCoSign.LastModifiedDate.ToString());
                            }
                            else if (visitCoSign.IsApproved == VisitCoSign.IsApproveds.PendingCompletion)
                            {
                                html.Append("Pending Completion by <b>" + System.Web.HttpUtility.HtmlEncode(visitCoSign.Cosign.FullName) + "</b>");
                            }
                            else
                            {
                                html.Append("Pending Approval by <b>" + System.Web.HttpUtility.HtmlEncode(visitCoSign.Cosign.FullName) + "</b>");
                            }
                        }

                        html.Append("</td></tr>");
                    }
                }
                // A 5-pixel spacer row ends each note's table, which separates it from the next
                // row.
                html.Append("<tr height='5'><td/></tr></table>");
            }
            
                return html.ToString();
        }

        public string GetHeaderText()
        {
            // The cast and the null check match GetNoteHTML: with no filter the heading is empty.
            ListNoteFilter noteFilter = ((ControlNote)this.desktopBrowser).NoteFilter;
            string strHeaderText = string.Empty;
            if (noteFilter == null)
            {
                return string.Empty;
            }

            if (noteFilter.ShowIncomplete)
            {
                // Example: ShowApproval alone with 2 approval notes gives "2 Approval Note(s)"
                // with no separator. With neither option set the result is an empty string.
                strHeaderText += IncompleteNoteCount.ToString() + " Incomplete Note(s)";
            }

            if (noteFilter.ShowApproval)
            {
                if (strHeaderText != string.Empty)
                {
                    strHeaderText += " / ";
                }

                strHeaderText += ApprovalNoteCount.ToString() + " Approval Note(s)";
            }

            return strHeaderText;
        }

        /// <summary>
        /// Shows the context menu.
        /// </summary>
        /// <param name="sVisitUid">The s visit uid.</param>
        /// <param name="X">The X.</param>
        /// <param name="Y">The Y.</param>
        public void ShowContextMenu(string sVisitUid, int X, int Y)
        {
            // Clearing first keeps entries for an earlier visit from building up on the reused
            // menu.
            this.contextMenu.Items.Clear();
            Guid uidVisit = new Guid(sVisitUid);
            // Builds visit-only menu entries: both leading Guids are Guid.Empty and only the visit
            // uid is given.
            var menu = new PatientContextMenu(this.ParentForm, Guid.Empty, Guid.Empty, uidVisit);
            menu.AppendMenu(this.contextMenu);

            // X and Y are taken relative to ParentControl and are turned into screen coordinates
            // for Show.
            this.contextMenu.Show(this.ParentControl.PointToScreen(new Point(X, Y)));
        }

        /// <summary>
        /// Gets IncompleteNoteCount .
        /// </summary>  
        public int IncompleteNoteCount
        {
            get
            {
                IEntityObjectList<ViewVisitNote> workingEntityList = this.desktopBrowser.EntityList as IEntityObjectList<ViewVisitNote>;
                if (workingEntityList != null)
                {
                    // Counts rows in the loaded list whose IsCompleted is false, using the list's
                    // Find filter expression. It returns 0 when no ViewVisitNote list is loaded.
                    return workingEntityList.Find("IsCompleted = {0}", false).Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets ApprovalNoteCount.
        /// </summary>  
        public int ApprovalNoteCount
        {
            get
            {
                ListNoteFilter noteFilter = ((ControlNote)this.desktopBrowser).NoteFilter;
                if (noteFilter != null)
                {
                    // The result depends on the filter's ApprovalStatus. With 4 approved and 6
                    // unapproved notes, a DB-null status gives 10, true gives 6 (the unapproved
                    // count) and false gives 4. With no filter the result is 0.
                    if (noteFilter.IsDBNullValue("ApprovalStatus"))
                    {
                        return ((ControlNote)this.desktopBrowser).NotesCountApproved + ((ControlNote)this.desktopBrowser).NotesCountUnapproved;
                    }
                    else if (noteFilter.ApprovalStatus)
                    {
                        return ((ControlNote)this.desktopBrowser).NotesCountUnapproved;
                    }
                    else
                    {
                        return ((ControlNote)this.desktopBrowser).NotesCountApproved;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets NotesHTML.
        /// </summary>  
        /// <value>The notes HTML.</value>
        public string NotesHTML
        {
            get
            {
                try
                {
                    // While the desktop form is still setting up, the list is not read and a fixed
                    // "Setting Up" table is returned.
                    if (this.formDesktop.SettingUp)
                    {
                        return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" +
                          "<tr><td><b>Setting Up</b><td></tr></table>";
                    }

                    return this.GetNoteHTML(false);
                }
                catch (Exception ex)
                {
                    // Any exception while building the markup is turned into an error table whose
                    // message is HTML-encoded, so the page shows the error where the notes would
                    // be.
                    return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" +
                      "<tr><td><b>Server Error: </b>" + System.Web.HttpUtility.HtmlEncode(ex.Message) + "</td></tr></table>";
                }
            }
        }

        public string NotesHTMLPrint
        {
            get
            {
                // The print version has no links and no menu arrows, and adds the heading. It has
                // no setting-up check or try/catch, so exceptions reach the caller.
                return this.GetNoteHTML(true);
            }
        }


    }
}
