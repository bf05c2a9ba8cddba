/*
 * Builds the HTML for a desktop message list from the browser control's list of ViewMessageFilter
 * rows, and handles the actions that list's links and menus lead to. GetHTML writes one table per
 * message, either with links and a context-menu arrow for on-screen use or as plain text for
 * printing, and it sets messasgeCount as a side effect, so MessageCount only reflects the last
 * successful render. HTML wraps GetHTML with a setup placeholder and an error table, while
 * HTMLPrint calls it directly. EditMessage and ShowContextMenu take a message uid string, as the
 * emitted onclick handlers pass, and open the attachment-approval view, the message form or a
 * context menu.
 */
using Neo.Core;
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.BusinessObject.Interfaces;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.Mobile.RoutingClasses.AttachmentApproval;
using cyviRix.Prm.Client.UI.Messaging;
using cyviRix.Prm.Client.UI.PrmGeneralControls;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
    public class Message : ExternalDesktopHandler
    {
        /// <summary>
        /// Written by GetHTML only after the entity list is read; an exception or a null list
        /// leaves the previous value in place.
        /// </summary>
        protected int messasgeCount;

        public Message(PrmDOForm parentForm, System.Windows.Forms.UserControl parentControl)
            : base(parentForm, parentControl)
        { }

        /// <summary>
        /// Walks the entity list once, appending per message a header row (date link, phone,
        /// urgency, status flags, more arrow), a detail row (with patient name, birthdate and
        /// record number when a patient is linked), an optional result row, and a spacer row.
        /// </summary>
        private string GetHTML(bool bForPrinting)
        {
            IEntityObjectList<ViewMessageFilter> mvList;
            // A FilterSearchException raised while the list is read becomes plain text in the page
            // rather than propagating to the HTML property's catch.
            try
            {
                mvList = desktopBrowser.EntityList as IEntityObjectList<ViewMessageFilter>;
            }
            catch (cyviRix.Framework.Exceptions.FilterSearchException fse)
            {
                return "Exception while loading messages: " + fse.Message;
            }
            // The as-cast gives null when the list is missing or holds another type.
            if (mvList == null)
                return "Messages not loaded";

            messasgeCount = mvList.Count;
            if (messasgeCount == 0)
                return "No messages match the selected criteria";

            ViewMessageFilter objExample = mvList[0];
            // The column's maximum size lets GetMessageDetail recognise a header that was cut off
            // at that size.
            IEntityMap map = ObjectContext.EntityMapFactory.GetMap(typeof(ViewMessageFilter), true);
            int iHeaderMaxSize = map.GetPropertyMaxSize("Header");

            // Starts true and flips before each message, so the first table is white, the second
            // whitesmoke, and so on.
            bool rowcolor = true;
            StringBuilder sb = new StringBuilder();
            int tableIndex = 0;
            if (messasgeCount > 0 & bForPrinting)
                sb.Append("<H4>Found " + messasgeCount.ToString() + " mesages</H4>");

            foreach (ViewMessageFilter mv in mvList)
            {
                rowcolor = !rowcolor;
                // Ids run v0, v1, v2, and the id is passed to showContextMenu so the script can
                // find the message's table.
                String divName = "v" + tableIndex++;
                sb.Append("<table id='" + divName + "' class='std' width='100%' style='table-layout: fixed' " + 
                    "cellpadding='1' cellspacing='0' onmouseover=\"EnableAlphaFilter(this);\" onmouseout=\"DisableAlphaFilter(this);\"" + 
                    (rowcolor ? " bgcolor='whitesmoke'" : "bgcolor='white'") + "><col width='15'/><col/>");

                sb.Append("<tr><td valign='top' colspan='2'>");  // Expander Cell

                if (bForPrinting)
                {
                    sb.Append("<span class='std'>" + mv.CreatedDateTime.ToString());                    
                    BoldUnreadItem(mv, sb, mv.CreatedDateTime.ToString());
                    sb.Append("</span>");
                }
                else
                {
                    sb.Append("<a href='#' title='Click here to edit this message' onclick='cyviRix.Message.EditMessage(\"" + mv.MessageUid.ToString () + "\")'>");
                    BoldUnreadItem(mv, sb, mv.CreatedDateTime.ToString());
                    sb.Append("</a>");
                }

                if (mv.PhoneNumber != null && mv.PhoneNumber.Trim() != "")
                    sb.Append(", " + HtmlText(mv.PhoneNumber));

                if (mv.MessageUrgency != null)
                    sb.Append(", <font color='" + HtmlText(mv.HTMLColor) + "'>" + HtmlText(mv.MessageUrgency) + "</font>");

                // Patient status is shown only for incomplete messages whose appointment starts
                // today.
                if (!mv.IsCompleted && mv.AppointmentStatusUid != System.Guid.Empty)
                {
                    if (mv.AppointmentStartDateTime.Date == System.DateTime.Today)
                        sb.Append(", <b>Patient Status: " + HtmlText(mv.AppointmentStatus.Name) + "</b>");
                }

                // The due date is shifted by one day before comparing, so a message due on the
                // 10th counts as overdue only once now is past the 10th plus one day.
                if (!mv.IsCompleted && !mv.IsDBNullValue("DateToBeCompleted"))
                {
                    NeoDate datePlus = mv.DateToBeCompleted.AddDays(1);
                    if (datePlus.CompareTo((NeoDate)System.DateTime.Now) < 0)
                        sb.Append(", <b>OVERDUE</b>");
                    else
                        sb.Append(", Due by <b>" + mv.DateToBeCompleted.ToString("d") + "</b>");

                }
                // The inactive-patient flag is checked only for health-maintenance rule messages,
                // and only when the column is not null.
                if (mv.MessageSubTypeUid == cyviRix.Prm.BusinessObject.SystemGuid.HMRuleMessageSubType)
                {
                    if (!mv.IsDBNullValue("InactivePatientHMRule"))
                    {
                        if (mv.InactivePatientHMRule == true)
                            sb.Append(", <b>INACTIVE Patient HM Rule</b>");
                    }
                }
                if (!bForPrinting)
                    sb.Append("&#xa0;<img src='../images/moreArrow.gif' width='19' height='13' class='handCursor' onclick='showContextMenu(\"" + mv.MessageUid.ToString() + "\", \"" + divName + "\")'/>");

                sb.Append("</td></tr>");  // Row for message text, end of expander cell


                // Without a patient the detail goes straight into the second cell; with one it
                // follows the patient summary.
                if (mv.IsDBNullValue("PatientUid"))
                {
                    // We don't have a Patient, just show the message detail
                    sb.Append("<tr" + (rowcolor ? " bgcolor='whitesmoke'" : "") + "><td></td><td>" + GetMessageDetail(mv, bForPrinting, iHeaderMaxSize) + "</td></tr>");

                }
                else
                {  // We have a patient
                    sb.Append("<tr" + (rowcolor ? " bgcolor='whitesmoke'" : "") + "><td></td><td>");

                    if (bForPrinting)
                    {
                        sb.Append("<span class='std'>" + HtmlText(mv.Patient) + "</span>");
                        BoldUnreadItem(mv, sb, " (");
                    }
                    else
                    {
                        sb.Append("<a href='#' title='Click here to view this patient's demographics' " +
                            "onclick='cyviRix.Common.NavigateToDemographic(\"" + mv.PatientUid.ToString() + "\")'>");

                        BoldUnreadItem(mv, sb, HtmlText(mv.Patient));

                        sb.Append("</a>");
                        BoldUnreadItem(mv, sb, " (");
                    }

                    // A null birthdate or record number shows as "?" so the parentheses still
                    // close.
                    if (mv.IsDBNullValue("Birthdate"))
                        BoldUnreadItem(mv, sb, "?, ");
                    else
                        BoldUnreadItem(mv, sb, mv.Birthdate.ToString("d") + ", ");

                    if (mv.IsDBNullValue("MedicalRecordNumber"))
                        BoldUnreadItem(mv, sb, "?)");
                    else
                        BoldUnreadItem(mv, sb, HtmlText(mv.MedicalRecordNumber) + ")");

                    sb.Append(", " + GetMessageDetail(mv, bForPrinting, iHeaderMaxSize));
                    sb.Append("</td></tr>");
                }
                // Critical, Abnormal and Alert results are shown in red; the approval date, or
                // "Unapproved", follows.
                if (!mv.IsDBNullValue("Result"))
                {
                    sb.Append("<tr" + (rowcolor ? " bgcolor='whitesmoke'" : "") + "><td></td><td>");


                    string sVal = mv.Result;
                    if (sVal == "Critical" || sVal == "Abnormal" || sVal == "Alert")
                        sb.Append("<span class='std' style='color:red'>Results: " + HtmlText(mv.Result ?? "") + "</span>");
                    else
                        sb.Append("<span class='std'>Results: " + HtmlText(mv.Result ?? "") + "</span>");

                    if (!mv.IsDBNullValue("ApproveDate"))
                        sb.Append(" <span class='std'>(Approved: " + mv.ApproveDate.ToString("d") + ")</span>");
                    else
                        sb.Append(" <span class='std'>(Unapproved)</span>");

                    sb.Append("</td></tr>");
                }

                sb.Append("<tr height='5'><td/></tr>");  // row ends, cells row.

                sb.Append("</table>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// For printing, asks the message type's implementation factory for the full detail,
        /// converting text that starts with the RTF header to HTML and encoding anything else. On
        /// screen it shows only the header, adding "..." when the header length equals the column
        /// maximum, e.g. a 255-character header in a 255-wide column.
        /// </summary>
        private string GetMessageDetail(ViewMessageFilter mv, bool bForPrinting, int iHeaderMaxSize)
        {
            string sDetail = "";

            if (bForPrinting)
            {
                string sMessageDescription = mv.MessageTypeBO.ImplementationFactory.GetMessageDetail(mv);
                if (sMessageDescription != null && sMessageDescription != "")
                {
                    if (sMessageDescription.StartsWith("{\\rtf1\\ansi"))
                        sDetail = cyviRix.Framework.RTF.RTF.Rtf2html(sMessageDescription);
                    else
                        sDetail = HTMLEncode(sMessageDescription);
                }
                
                return sDetail;
            }

            if (mv.Header != null)
            {
                if (mv.MessageTypeUid != SystemGuid.SurveyMessageType)
                    sDetail = HTMLEncode(mv.Header);
                else
                    sDetail = HTMLEncode(mv.Header);

                if (mv.Header.Length == iHeaderMaxSize)
                    sDetail += "...";
            }
            return sDetail;
        }

        /// <summary>
        /// Replaces only angle brackets and turns newlines into line breaks; callers check for null
        /// before calling.
        /// </summary>
        private string HTMLEncode(string s)
        {
            return s.Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br/>");
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string before WebUtility encodes it, so null
        /// values render as nothing.
        /// </summary>
        private static string HtmlText(object value)
        {
            return System.Net.WebUtility.HtmlEncode(Convert.ToString(value));
        }

        /// <summary>
        /// A message counts as unread while LastReadByUid is Guid.Empty; the text is then wrapped
        /// in bold tags.
        /// </summary>
        protected void BoldUnreadItem(ViewMessageFilter mv, StringBuilder sb, string s)
        {
            if (mv.LastReadByUid == System.Guid.Empty)
                sb.Append("<b>");
            sb.Append(s);
            if (mv.LastReadByUid == System.Guid.Empty)
                sb.Append("</b>");
        }

        /// <summary>
        /// Throws FormatException if the string is not a valid Guid.
        /// </summary>
        public void EditMessage(string messageUid)
        {
            ShowMessage(new Guid(messageUid));
        }

        /// <summary>
        /// Opens the mobile attachment-approval view only for an attachment-approval message that
        /// is open, not struck out and tied to a person, when the dashboard workflow is enabled and
        /// a message filter is selected; every other case opens the message form on its own thread.
        /// </summary>
        private void ShowMessage(Guid messageGuid)
        {
            IEntityObjectList<ViewMessageFilter> messageList = desktopBrowser?.EntityList as IEntityObjectList<ViewMessageFilter>;
            ViewMessageFilter viewMessageFilterBO = messageList?.FirstOrDefault(x => x.MessageUid == messageGuid &&
                        x.MessageTypeUid == SystemGuid.AAMessageType && !x.Message.IsMessageCompleted && !x.Message.StrikeOut &&
                        x.Message.PersonUid != Guid.Empty && ((ControlDesktopMessage)desktopBrowser).IsPatientDashboardAttachmentApprovalWorkflowEnabled);

            if (viewMessageFilterBO != null)
            {
                // An empty filter id drops through to the ordinary message form.
                Guid messageFilterUidId = ((ControlDesktopMessage)desktopBrowser)?.SelectedMessageFilterId ?? Guid.Empty;

                if (messageFilterUidId != Guid.Empty)
                {
                    MobileAttachmentApproval.LaunchView(this.ParentForm, PrmApplication.RuntimeContext.CurrentUserGuid, messageFilterUidId, viewMessageFilterBO.MessageUid);
                    return;
                }
            }

            PrmForm.StartThreadedForm("cyviRix.Prm.Client.UI.Messaging.FormMessage", messageGuid);
        }

        /// <summary>
        /// Reloads the message by uid instead of using the rendered list, adds the process-message
        /// items and, when a patient is linked, the patient menu, then shows the menu at X,Y
        /// converted from ParentControl coordinates to screen coordinates.
        /// </summary>
        public void ShowContextMenu(string sMessageUid, int X, int Y)
        {
            PrmContextMenu cmnuMore = new PrmContextMenu(this.components);
            cmnuMore.ImageList = PrmApplication.ApplicationContext.MenuToolbarImageList;

            System.Guid messageUid = new System.Guid(sMessageUid);
            ViewMessageFilter vMessage = new ViewMessageFilterFactory(objectContext).FindObject(messageUid);

            // A null PatientUid column is passed as Guid.Empty.
            ApplicationToolStripMenuItem amenu = new ApplicationToolStripMenuItem(this.ParentForm, vMessage.IsDBNullValue("PatientUid") ? Guid.Empty : vMessage.PatientUid);
            cmnuMore.Add(amenu.ProcessMessage(vMessage.MessageUid, vMessage.MessageTypeUid));

            if (vMessage.PatientUid != Guid.Empty)
            {
                PatientContextMenu patientContextMenu = new PatientContextMenu(ParentForm, vMessage.PatientUid, Guid.Empty, Guid.Empty);
                patientContextMenu.AppendMenu(cmnuMore);
            }

            cmnuMore.Show(ParentControl.PointToScreen(new Point(X, Y)));
        }

        /// <summary>
        /// Expects the clicked menu item's Tag to hold the ViewMessageFilter; the PrmCursor wraps
        /// the launch of the async message control.
        /// </summary>
        protected void NewProcessMessage_Click(object sender, EventArgs e)
        {
            using (new cyviRix.Prm.Client.UI.BaseControls.PrmCursor(parentForm))
            {
                ViewMessageFilter vMessage = ((sender as PrmToolStripMenuItem).Tag as ViewMessageFilter);
                PrmForm.StartThreadedFormAsync(typeof(ControlMessageAsync),
                    vMessage.MessageTypeUid, vMessage.MessageUid);
            }
        }

        /// <summary>
        /// Holds the count from the last GetHTML call, so it is current only after HTML or
        /// HTMLPrint has been read.
        /// </summary>
        public int MessageCount
        {
            get { return messasgeCount; }
        }

        /// <summary>
        /// Returns a "Setting Up" table while the desktop form is being set up, and turns any
        /// exception into an error table with the encoded message.
        /// </summary>
        public string HTML
        {
            get
            {
                try
                {
                    if (formDesktop.SettingUp)
                        return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'><tr><td><b>Setting Up</b><td></tr></table>";

                    return GetHTML(false);
                }
                catch (Exception ex)
                {
                    return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'><tr><td><b>Server Error: </b>" + HtmlText(ex.Message) + "</td></tr></table>";
                }
            }
        }

        /// <summary>
        /// Has no catch, so exceptions from GetHTML reach the caller.
        /// </summary>
        public string HTMLPrint
        {
            get { return GetHTML(true); }
        }
    }
}
