/*
 * Renders the desktop browser's list of ViewVisitFilter rows as HTML for a hosted page and serves
 * that page's calls to open a note, open a patient summary or show a visit context menu. HTML and
 * HTMLPrint both go through GetHTML. GetHTML takes each patient name, modifier, co-sign provider
 * and transcription status straight from the view row, so it does no per-row lookups. It also
 * stores the row count in visitCount, which means VisitCount reflects the most recent render and
 * is 0 until GetHTML first runs with a loaded list. Row ids and visit uids written into the markup
 * are the values the page's scripts receive.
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
/// Desktop.VisitFilter
/// </summary>
namespace cyviRix.Prm.Client.Web.External.Desktop
{
    /// <summary>
    /// ExternalDesktopHandler
    /// </summary>
    public class VisitFilter : ExternalDesktopHandler
    {
        /// <summary>
        /// Set by GetHTML to the loaded list's size before any markup is built. It keeps its
        /// previous value when no ViewVisitFilter list is loaded.
        /// </summary>
        protected int visitCount;
        private PrmContextMenu contextMenu;

        #region constructors and destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VisitFilter"/> class.
        /// </summary>
        /// <param name="parentForm">Form that has this control.</param>
        /// <param name="parentControl">Control that invokes this object.</param>
        public VisitFilter(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // Creates the reusable context menu inside the components container and gives it the
            // application's menu/toolbar images.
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
            // Releases the menu only when it is not already disposed, then lets the base class
            // clean up.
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
            // Parses the person uid sent by the page. A malformed string throws before the summary
            // opens.
            MainMenu.OnePageSummary(this.parentForm, new Guid(sPersonUid));
        }

        /// <summary>
        /// View note.
        /// </summary>
        /// <param name="sVisitUid">Uid of the note to load.</param>
        public void ViewExistingNote(string sVisitUid)
        {
            // Looks the visit up through a VisitFactory on this handler's object context. A visit
            // with a DB-null AppointmentUid opens the composer with Guid.Empty as the appointment.
            Visit visit = new VisitFactory(this.objectContext).FindObject(new Guid(sVisitUid));
            MainMenu.OpenFullNoteComposer(this.parentForm, visit.PatientUid, visit.IsDBNullValue("AppointmentUid") ? Guid.Empty : visit.AppointmentUid, visit.VisitUid);
        }
        #endregion

        /// <summary>
        /// Build HTML values for note entities.
        /// </summary>
        /// <param name="bForPrinting">bool</param>
        /// <returns>HTML notes.</returns>
        private string GetHTML(bool bForPrinting)
        {
            // A browser holding some other list type, or none, gives null here and produces the
            // "Notes not loaded" message.
            IEntityObjectList<ViewVisitFilter> workingEntityList = this.desktopBrowser.EntityList as IEntityObjectList<ViewVisitFilter>;
            if (workingEntityList == null)
            {
                return "Notes not loaded";
            }

            // The count is stored before the empty check, so an empty list leaves VisitCount at 0
            // rather than at an older value.
            this.visitCount = workingEntityList.Count;
            if (this.visitCount == 0)
            {
                return "No messages match the selected criteria";
            }

            // Flipped before each row, so the first row is white and later rows alternate with
            // whitesmoke.
            bool toggle = true;
            string sortColumnName = this.desktopBrowser.SortColumn;
            // The list is ordered by the browser's sort column and direction before rendering.
            // Without a sort column its order is left as it is.
            if (!string.IsNullOrEmpty(sortColumnName))
            {
                workingEntityList.Sort(sortColumnName, this.desktopBrowser.SortDirection);
            }

            StringBuilder html = new StringBuilder();
            int i = 0;

            if (workingEntityList.Count > 0 && bForPrinting)
            {
                // For example, 12 rows give the print heading "12 Visits".
                html.Append("<H4>" + this.visitCount.ToString() + " Visits</H4>");
            }

            foreach (ViewVisitFilter note in workingEntityList)
            {
                toggle = !toggle;
                
                // Separator line
                string sID = "v" + i++;
                // Row tables get ids "v0", "v1", and so on. The id goes to showContextMenu along
                // with the visit uid.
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
                    // The click goes to cyviRix.VisitFilter, so the page must expose this handler
                    // under that name.
                    html.Append("<a href='#' title='Click here to open this note' onclick='cyviRix.VisitFilter.ViewExistingNote(\"" + note.VisitUid.ToString() + "\")'>" + note.VisitDate.ToString("d") + "</a><br/>");
                }

                html.Append(note.IsCompleted ? "completed" : "incomplete");
                html.Append("</td><td/><td>");

                if (bForPrinting)
                {
                    // Patient is already a display string on the view row, so it is encoded
                    // directly with no Person lookup.
                    html.Append("<span class='std'>" + System.Web.HttpUtility.HtmlEncode(note.Patient) + "</span>");
                }
                else
                {
                    html.Append("<a href='#' title='Click here to view this patient''s demographics' onclick='cyviRix.Common.NavigateToDemographic(\"" + note.PatientUid.ToString() + "\")'>" + System.Web.HttpUtility.HtmlEncode(note.Patient) + "</a>");
                }

                html.Append("&#xa0;(");
                if (note.IsDBNullValue("Birthdate"))
                {
                    html.Append("?, ");
                }
                else
                {
                    html.Append(note.Birthdate.ToString("d") + ", ");
                }

                // Unlike Birthdate, which tests for DB null, the record number shows "?" when it
                // is null or empty.
                if (string.IsNullOrEmpty(note.MedicalRecordNumber))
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
                    html.Append("<img src='../images/moreArrow.gif' width='19' height='13' class='handCursor' onclick='showContextMenu(\"" + note.VisitUid.ToString() + "\", \"" + sID + "\")'/>");
                }

                html.Append("<br/>");

                // The reason appears whenever it is non-empty, whether or not the visit has an
                // appointment.
                if (!string.IsNullOrEmpty(note.Reason))
                {
                    html.Append(System.Web.HttpUtility.HtmlEncode(note.Reason) + "<br/>");
                }

                if (!string.IsNullOrEmpty(note.TranscriptionStatus))
                {
                    // Both the colour value and the status text are HTML-encoded before they go
                    // into the font tag.
                    html.Append("Transcription Status: <font color='" + System.Web.HttpUtility.HtmlEncode(note.HTMLColor) + "'>" + System.Web.HttpUtility.HtmlEncode(note.TranscriptionStatus) + "</font><br />");
                }

                // The modifier line is written for every incomplete row, since no filter option is
                // consulted. The name comes from the row's LastModifiedBy, or "Unknown" when
                // LastModifiedByUid is DB null.
                if (!note.IsCompleted)
                {
                    // Last modified by <name> at <time>
                    html.Append("<span class='std'>[last modified by ");
                    if (note.IsDBNullValue("LastModifiedByUid"))
                    {
                        html.Append("Unknown");
                    }
                    else
                    {
                        html.Append(System.Web.HttpUtility.HtmlEncode(note.LastModifiedBy));
                    }

                    html.Append(" at " + note.LastModifiedDate.ToString() + "]</span>");
                }

                html.Append("</td></tr>");

                // A non-empty CosignProviderUid marks a row with co-sign data. Each row has at
                // most one forward/approval pair, shown as either approved or pending approval.
                if (note.CosignProviderUid != Guid.Empty)
                {
                    // Visit Cosignature
                    html.Append("<tr valign='top' class='std'><td/><td colspan='4'><b>Approval Provision</b><br/></td></tr>");
                    html.Append(
                        "<tr valign='top' class='std'><td colspan='2'/><td colspan='3'>" +
                        "Forwarded by <b>" + System.Web.HttpUtility.HtmlEncode(note.CompletedProvider) + "</b> on " + note.ForwardDate.ToString("d") + "</br>");
                    if (note.IsApproved)
                    {
                        html.Append("Approved by <b>" + System.Web.HttpUtility.HtmlEncode(note.CosignProvider) + "</b> on " + note.CosignLastModifiedDate.ToString());
                    }
                    else
                    {
                        html.Append("Pending Approval by <b>" + System.Web.HttpUtility.HtmlEncode(note.CosignProvider) + "</b>");
                    }

                    html.Append("</td></tr>");
                }

                html.Append("<tr height='5'><td/></tr></table>");
            }

            return html.ToString();
        }

        /// <summary>
        /// Fix the HTML encoding.
        /// </summary>
        /// <param name="s">String variable</param>
        /// <returns>Encoded HTML.</returns>
        private string HTMLEncode(string s)
        {
            // Escapes angle brackets and turns each newline into a line break, leaving other
            // characters unchanged. For example, "a<b\nc" becomes "a&lt;b<br/>c".
            return s.Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br/>");
        }

        /// <summary>
        /// Shows the context menu.
        /// </summary>
        /// <param name="sVisitUid">The s visit uid.</param>
        /// <param name="X">The X.</param>
        /// <param name="Y">The Y.</param>
        public void ShowContextMenu(string sVisitUid, int X, int Y)
        {
            // The shared menu is emptied first so only the clicked visit's entries are shown.
            this.contextMenu.Items.Clear();
            Guid uidVisit = new Guid(sVisitUid);
            var menu = new PatientContextMenu(this.ParentForm, Guid.Empty, Guid.Empty, uidVisit);
            menu.AppendMenu(this.contextMenu);

            // The page's X and Y, relative to ParentControl, are converted to screen coordinates
            // before the menu opens.
            this.contextMenu.Show(this.ParentControl.PointToScreen(new Point(X, Y)));
        }

        /// <summary>
        /// Gets VisitCount.
        /// </summary>  
        public int VisitCount
        {
            get
            {
                // Returns the count stored by the last GetHTML run, so read it after HTML or
                // HTMLPrint.
                return this.visitCount;
            }
        }

        /// <summary>
        /// Gets HTML.
        /// </summary>  
        /// <value>The notes HTML.</value>
        public string HTML
        {
            get
            {
                try
                {
                    // During form setup a fixed "Setting Up" table is returned and the list is
                    // left untouched.
                    if (this.formDesktop.SettingUp)
                    {
                        return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" +
                          "<tr><td><b>Setting Up</b><td></tr></table>";
                    }

                    return this.GetHTML(false);
                }
                catch (Exception ex)
                {
                    // Exceptions from rendering become a table showing the HTML-encoded message in
                    // place of the visits.
                    return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" +
                      "<tr><td><b>Server Error: </b>" + System.Web.HttpUtility.HtmlEncode(ex.Message) + "</td></tr></table>";
                }
            }
        }

        public string HTMLPrint
        {
            get
            {
                // Produces the print layout, with the "N Visits" heading and no links or arrows.
                // Exceptions are not caught here.
                return this.GetHTML(true);
            }
        }
    }
}
