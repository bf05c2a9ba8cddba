/*
 * Renders one month of a calendar's template assignments as an HTML grid inside a hosted element,
 * and lets the user change those assignments through a context menu. The constructor loads the
 * ListCalendar whose uid is held by the ControlCalendarEdit three parents above ParentControl.
 * init then builds the toolbar and draws the page, and the toolbar's FindStartingDate picks which
 * month DrawWebPage renders. Each day cell's onclick script calls ClickDay back with the date and
 * the mouse position, and ClickDay fills the shared context menu according to that day's
 * assignment. A chosen item is dispatched on its Name, edits or deletes relations, then the page
 * is redrawn and the editing control is flagged Modified.
 */
using System;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;

using mshtml;
using Neo.Core;
using Neo.Core.Util;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.ToolBar;
using cyviRix.Prm.Client.UI.Scheduler;

namespace cyviRix.Prm.Client.Web.External.Scheduler
{
    public class CalendarTemplateAssignment : ExternalHandler
    {
        /// <summary>
        /// Calendar whose CalendarUtilities answer every per-day lookup for the menu and the grid.
        /// </summary>
        private ListCalendar _calendar;
        /// <summary>
        /// Host element whose innerHTML is replaced wholesale on each redraw.
        /// </summary>
        private IHTMLElement _calendarBody;
        /// <summary>
        /// Created in GenerateToolBar; DrawWebPage reads its FindStartingDate, so it must exist
        /// before any redraw.
        /// </summary>
        private CalendarTemplateToolBar _calendarTemplateToolBar;
        /// <summary>
        /// One menu instance reused for every click; ClickDay clears and refills it each time.
        /// </summary>
        private PrmContextMenu _contextMenu;

        //----------------------------------------
        public CalendarTemplateAssignment(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            ListCalendarFactory provFty = new ListCalendarFactory(this.objectContext);
            // The cast needs the control three parents up to be a ControlCalendarEdit, or it
            // throws InvalidCastException.
            _calendar = provFty.FindObject(((ControlCalendarEdit)ParentControl.Parent.Parent.Parent).CalendarUid);

            _contextMenu = new PrmContextMenu(components);
        }

        //----------------------------------------
        public void init(IHTMLElement CalendarBody)
        {
            _calendarBody = CalendarBody;

            // The toolbar must come first, because DrawWebPage reads the month from it.
            GenerateToolBar();
            DrawWebPage();
        }

        //----------------------------------------
        public override void Dispose()
        {
            _calendarBody = null;
            _calendar = null;
            base.Dispose();
        }

        //----------------------------------------
        public void ClickDay(int iYear, int iMonth, int iDay, int iX, int iY)
        {
            // Values come from the cells DrawWebPage rendered, so they form a real date.
            DateTime currentDate = new DateTime(iYear, iMonth, iDay);

            _contextMenu.Items.Clear();

            RelCalendarCalendarTemplateHead calendarRelation = _calendar.CalendarUtilities.GetCalendarTemplateRelation(currentDate);

            // Three cases: no relation offers only New; a relation without a template head offers
            // Show, then New; a relation with a template head offers Modify, New and Hide.
            if (calendarRelation == null)
            {
                _contextMenu.Add(cmNewTemplateAssignment(currentDate));
            }
            else if (calendarRelation.CalendarTemplateHead == null)
            {
                _contextMenu.AddRange(new ToolStripItem[]
                {
                    cmShowTemplateAssignmentDay(currentDate),
                    ApplicationToolStripMenuItem.Separator(),
                    cmNewTemplateAssignment(currentDate)
                });
            }
            else
            {
                _contextMenu.AddRange(new ToolStripItem[]
                {
                    cmModifyTemplateAssignment(currentDate),
                    ApplicationToolStripMenuItem.Separator(),
                    cmNewTemplateAssignment(currentDate),
                    ApplicationToolStripMenuItem.Separator(),
                    cmHideTemplateAssignmentDay(currentDate)
                });
            }

            // iX and iY are the script's clientX and clientY, treated as coordinates inside
            // ParentControl and turned into screen coordinates for the menu.
            _contextMenu.Show(ParentControl.PointToScreen(new Point(iX, iY)));
        }

        #region ToolStripMenuItem
        //----------------------------------------
        private PrmToolStripMenuItem cmNewTemplateAssignment(DateTime currentDate)
        {
            // The Name must match a case in ToolStripMenuItem_Click, and the Tag carries the
            // clicked date to the handler.
            PrmToolStripMenuItem tsi = new PrmToolStripMenuItem("New Calendar Template Assignment...", this.ToolStripMenuItem_Click);
            tsi.Name = "cmNewTemplateAssignment";
            tsi.Tag = currentDate;
            return tsi;
        }

        //----------------------------------------
        private PrmToolStripMenuItem cmModifyTemplateAssignment(DateTime currentDate)
        {
            PrmToolStripMenuItem tsi = new PrmToolStripMenuItem("Modify Calendar Template Assignment...", this.ToolStripMenuItem_Click);
            tsi.Name = "cmModifyTemplateAssignment";
            tsi.Tag = currentDate;
            return tsi;
        }

        //----------------------------------------
        private PrmToolStripMenuItem cmShowTemplateAssignmentDay(DateTime currentDate)
        {
            PrmToolStripMenuItem tsi = new PrmToolStripMenuItem("Show this Day's Calendar Template Assignment...", this.ToolStripMenuItem_Click);
            tsi.Name = "cmShowTemplateAssignmentDay";
            tsi.Tag = currentDate;
            return tsi;
        }
        //----------------------------------------
        private PrmToolStripMenuItem cmHideTemplateAssignmentDay(DateTime currentDate)
        {
            PrmToolStripMenuItem tsi = new PrmToolStripMenuItem("Hide this Day's Calendar Template Assignment...", this.ToolStripMenuItem_Click);
            tsi.Name = "cmHideTemplateAssignmentDay";
            tsi.Tag = currentDate;
            return tsi;
        }

        private void ToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            // Only the menu items built above are wired to this handler, so the cast and the later
            // Tag casts to DateTime hold.
            PrmToolStripMenuItem menu = (PrmToolStripMenuItem)sender;

            bool bModified = false;

            switch (menu.Name)
            {
                case "cmNewTemplateAssignment":
                    bModified = ShowNewTemplateAssignmentForm((DateTime)menu.Tag);
                    break;
                case "cmModifyTemplateAssignment":
                    bModified = ShowModifyTemplateAssignmentForm((DateTime)menu.Tag);
                    break;
                case "cmShowTemplateAssignmentDay":
                    ShowTemplateAssignmentDay((DateTime)menu.Tag);
                    // Show and Hide change relations directly rather than through a dialog, so a
                    // redraw is always needed.
                    bModified = true;
                    break;
                case "cmHideTemplateAssignmentDay":
                    HideTemplateAssignmentDay((DateTime)menu.Tag);
                    bModified = true;
                    break;
                default:
                    break;
            }
            if (bModified)
            {
                // Redraw first, then mark the ControlCalendarEdit-level user control three parents
                // up as Modified.
                DrawWebPage();
                ((PrmDOUserControl)this.parentControl.Parent.Parent.Parent).Modified = true;
            }
        }

        //----------------------------------------
        private bool ShowNewTemplateAssignmentForm(DateTime currentDate)
        {
            // The dialog edits a child context from ParentForm; SaveChanges runs only on OK, and
            // the context is detached from ParentForm on both the OK and the cancel path.
            using (ObjectContext objectChildContext = ParentForm.GetChildObjectContext())
            using (new ObjectContextUnloadType(objectChildContext, typeof(ListCalendarTemplateHead)))
            {
                RelCalendarCalendarTemplateHeadFactory fty = new RelCalendarCalendarTemplateHeadFactory(objectChildContext);
                RelCalendarCalendarTemplateHead rel = fty.CreateObject();

                rel.StartDate = currentDate;
                rel.CalendarUid = _calendar.CalendarUid;
                // The new relation starts on the clicked day and takes its ZIndex from
                // GetNextZIndex.
                rel.ZIndex = _calendar.CalendarUtilities.GetNextZIndex();

                using (FormEdit frm = new FormEdit("Calendar Template Assignment", new PrmDataObject(rel), new ControlRelCalendarCalendarTemplateHead()))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        objectChildContext.SaveChanges();
                        ParentForm.DetachChildContext(objectChildContext);
                        return true;
                    }
                }

                // Cancelled, clean up everything!
                ParentForm.DetachChildContext(objectChildContext);
                return false;
            }
        }

        //----------------------------------------
        private bool ShowModifyTemplateAssignmentForm(DateTime currentDate)
        {
            // ClickDay offers Modify only when a relation with a template head exists, so rel is
            // non-null here.
            RelCalendarCalendarTemplateHead rel = _calendar.CalendarUtilities.GetCalendarTemplateRelation(currentDate);

            using (ObjectContext objectChildContext = ParentForm.GetChildObjectContext())
            {
                RelCalendarCalendarTemplateHeadFactory fty = new RelCalendarCalendarTemplateHeadFactory(objectChildContext);
                // The relation is fetched again by uid in the child context, so the dialog edits
                // that copy rather than the one the calendar holds.
                rel = fty.FindObject(rel.RelCalendarCalendarTemplateHeadUid);

                using (FormEdit frm = new FormEdit("Calendar Template Assignment", new PrmDataObject(rel), new ControlRelCalendarCalendarTemplateHead()))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        objectChildContext.SaveChanges();
                        ParentForm.DetachChildContext(objectChildContext);
                        return true;
                    }
                }

                // Cancelled, clean up everything!
                ParentForm.DetachChildContext(objectChildContext);
                return false;
            }
        }

        //----------------------------------------------
        private void ShowTemplateAssignmentDay(DateTime currentDate)
        {
            // Day-level Show: the relation found for the date is removed when it has no template
            // head.
            RelCalendarCalendarTemplateHead rel = _calendar.CalendarUtilities.GetCalendarTemplateRelation(currentDate);

            // Delete or remove a day until we hit a block where the template is in effect!
            while ((rel != null) && (rel.CalendarTemplateHead == null))
            {
                rel.Delete();
                rel = _calendar.CalendarUtilities.GetCalendarTemplateRelation(currentDate);
            }
        }

        //----------------------------------------
        private void HideTemplateAssignmentDay(DateTime currentDate)
        {
            RelCalendarCalendarTemplateHead rel = _calendar.CalendarUtilities.GetCalendarTemplateRelation(currentDate);

            if (rel != null)
            {
                // Hide passes the single date to the covering relation's RemoveDay.
                rel.RemoveDay(currentDate);
            }
        }
        #endregion

        #region Webpage Stuff
        // This is the overall webpage -----------------------------------------------------
        public void DrawWebPage()
        {
            StringBuilder sbBody = new StringBuilder("<table height=\"100%\" cellpadding=\"1\" cellspacing=\"0\" style=\"table-layout:fixed;\">");

            // Only the year and month of the picked date are used; the grid always starts from the
            // 1st.
            DateTime thisMonth = new DateTime(_calendarTemplateToolBar.FindStartingDate.DateTimeValue.Year, _calendarTemplateToolBar.FindStartingDate.DateTimeValue.Month, 1);
            short currentDayOfTheWeek = (short)thisMonth.DayOfWeek;

            // DayOfWeek counts Sunday as 0, so if the 1st is a Wednesday (3) the grid starts three
            // days earlier, on the preceding Sunday.
            DateTime WeekStartDate = thisMonth.AddDays(-currentDayOfTheWeek);

            sbBody.Append(RenderCalendarHeader(WeekStartDate));

            // Weeks are added while their Sunday falls in the month. The first week is drawn even
            // if it starts in the previous month. A 31-day month starting on a Friday begins five
            // days back, then adds weeks starting on the 3rd, 10th, 17th, 24th and 31st, six rows
            // in all.
            do
            {
                sbBody.Append(RenderCalendarWeek(WeekStartDate, thisMonth.Month));

                WeekStartDate = WeekStartDate.AddDays(7);

            } while (WeekStartDate.Month == thisMonth.Month);

            sbBody.Append("</table>");

            // Replacing innerHTML drops the old grid together with its onclick handlers.
            _calendarBody.innerHTML = sbBody.ToString();
        }

        private string RenderCalendarHeader(DateTime WeekStartDate)
        {
            StringBuilder sbBody = new StringBuilder();
            sbBody.Append("<tr class=\"std\" align=\"center\" height=\"20px\">");

            // WeekStartDate is a Sunday, so the headers read Sunday through Saturday, in the
            // current culture's "dddd" names.
            for (int j = 0; j < 7; j++)
            {
                sbBody.Append("<td class=\"borderCyviRixOrangeLeft borderCyviRixOrangeBottom borderCyviRixOrangeRight\">");
                sbBody.Append(WeekStartDate.AddDays(j).ToString("dddd"));
                sbBody.Append("</td>");
            }

            sbBody.Append("</tr>");

            return sbBody.ToString();
        }

        //---------------------------
        private string RenderCalendarWeek(DateTime WeekStartDate, int iCurrentMonth)
        {
            StringBuilder sbBody = new StringBuilder("<tr class=\"std\" align=\"left\"  height=\"20px\">");

            for (int j = 0; j < 7; j++)
            {
                DateTime currentDate = WeekStartDate.AddDays(j);

                sbBody.Append("<td class=\"borderCyviRixOrangeAll bgCyviRixBlue\"");
                sbBody.Append(" onmouseover=\"this.className = 'borderCyviRixOrangeAll divCyviRixOrange handCursor'\"");
                sbBody.Append(" onmouseout=\"this.className = 'borderCyviRixOrangeAll bgCyviRixBlue'\"");
                sbBody.Append(" title=\"Click Here to Edit\"");
                // The script calls back into ClickDay through the external object, passing the
                // date as bare integers plus the mouse position.
                sbBody.Append(string.Format(" onclick=\"cyviRix.CalendarTemplateAssignment.ClickDay({0}, {1}, {2}, event.clientX, event.clientY);\"><b>",
                              currentDate.Year, currentDate.Month, currentDate.Day));

                // The month abbreviation is shown on the first cell of a week that starts in
                // another month, and on every 1st. A week starting on the 28th of the previous
                // month shows it on the 28th and again on the 1st.
                if (((j == 0) && (WeekStartDate.Month != iCurrentMonth)) || (currentDate.Day == 1))
                {
                    sbBody.Append(currentDate.ToString("MMM") + " ");
                }

                sbBody.Append(currentDate.ToString("dd"));
                sbBody.Append("</b></td>");
            }

            sbBody.Append("</tr>");
            sbBody.Append("<tr>");

            // The second row holds one caption cell per day, under the date cells above.
            for (int j = 0; j < 7; j++)
            {
                DateTime currentDate = WeekStartDate.AddDays(j);

                string TemplateCaption = null;
                // The template in effect for the date, or null when none applies.
                ListCalendarTemplateHead template = _calendar.CalendarUtilities.GetCalendarTemplate(currentDate);

                if (template != null)
                {
                    TemplateCaption = template.Name;
                    // Notes are appended only when non-empty, giving "Name: Notes".
                    if ((template.Notes != null) && (template.Notes != ""))
                    {
                        TemplateCaption = TemplateCaption + ": " + template.Notes;
                    }
                }

                sbBody.Append("<td class=\"");
                // Days outside the displayed month get the extra daySelected class.
                if (WeekStartDate.AddDays(j).Month != iCurrentMonth)
                {
                    sbBody.Append("borderCyviRixOrangeAll daySelected");
                }
                else
                {
                    sbBody.Append("borderCyviRixOrangeAll");
                }
                sbBody.Append("\"");

                if (TemplateCaption != null)
                {
                    // The caption is HTML-encoded once and used both as the tooltip and as the
                    // cell text.
                    string encodedCaption = WebUtility.HtmlEncode(TemplateCaption);
                    sbBody.Append(" title=\"");
                    sbBody.Append(encodedCaption);
                    // The template's Color goes into the inline style as its string form, also
                    // HTML-encoded.
                    sbBody.Append("\"><div class=\"small\" style=\"background-color:" + WebUtility.HtmlEncode(Convert.ToString(template.Color)) + "; overflow: hidden; height: 100%\">");
                    sbBody.Append(encodedCaption);
                    sbBody.Append("</div></td>");
                }
                else
                {
                    // A day with no template gets a non-breaking space so the empty cell keeps its
                    // height.
                    sbBody.Append("><div class=\"small\" style=\"overflow: hidden; height: 100%\">&nbsp;</div></td>");
                }

            }

            sbBody.Append("</tr>");

            return sbBody.ToString();
        }
        #endregion

        //--------------------------------
        private void GenerateToolBar()
        {
            FormEdit calendarEdit = (FormEdit)ParentForm;

            // clean-up toolbar
            if (calendarEdit.ToolStripContainer.TopToolStripPanel.Controls.Count > 0)
            {
                calendarEdit.ToolStripContainer.TopToolStripPanel.Controls.Clear();
            }

            // Layout is suspended around the add so the form lays out once.
            calendarEdit.SuspendLayout();
            _calendarTemplateToolBar = new CalendarTemplateToolBar(PrmApplication.ApplicationContext.MenuToolbarImageList, true, true);
            calendarEdit.ToolStripContainer.TopToolStripPanel.Controls.Add(_calendarTemplateToolBar);
            calendarEdit.ResumeLayout();

            // The Previous and Next "Day" buttons are wired to handlers that move by a whole
            // month.
            _calendarTemplateToolBar.PreviousDayButton.Click += new EventHandler(PreviousMonthButton_Click);
            _calendarTemplateToolBar.NextDayButton.Click += new EventHandler(NextMonthButton_Click);

            _calendarTemplateToolBar.FindStartingDate.SelectionChanged += new EventHandler(FindStartingDate_SelectionChanged);
        }

        //---------------------
        private void NextMonthButton_Click(object sender, EventArgs e)
        {
            using (new PrmCursor(ParentForm))
            {
                // AddMonths clamps the day, so Jan 31 becomes Feb 28 or 29, which is harmless
                // since only the month is drawn.
                _calendarTemplateToolBar.FindStartingDate.DateTimeValue = _calendarTemplateToolBar.FindStartingDate.DateTimeValue.AddMonths(1);
                // The selection handler is called directly, so the page is redrawn after the
                // shift.
                this.FindStartingDate_SelectionChanged(sender, e);
            }
        }
        //---------------------
        private void PreviousMonthButton_Click(object sender, EventArgs e)
        {
            using (new PrmCursor(ParentForm))
            {
                _calendarTemplateToolBar.FindStartingDate.DateTimeValue = _calendarTemplateToolBar.FindStartingDate.DateTimeValue.AddMonths(-1);
                // Same as Next, one month back, with the cursor object held for the shift and the
                // redraw.
                this.FindStartingDate_SelectionChanged(sender, e);
            }
        }
        //---------------------
        private void FindStartingDate_SelectionChanged(object sender, EventArgs e)
        {
            // Any change of the picked date redraws the grid for that date's month.
            DrawWebPage();
        }
    }
}
