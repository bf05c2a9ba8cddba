/*
 * Builds the HTML for a document linking desktop panel from the browser's entity list and opens
 * the linking screen for a folder. The HTML property guards against the form still setting up and
 * turns exceptions into an error table. Otherwise GetHTML writes either a single message row or
 * one striped row per folder with its unlinked and process counts. Each folder name is a link
 * whose onclick carries the folder type uid as text, and OpenDocumentLinking takes that text form
 * and parses it back into a Guid.
 */
using System;
using Neo.Core;
using cyviRix.Prm.Client.Data;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.Desktop;
using cyviRix.Prm.Client.UI.BaseControls;

using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ListBuilder;
using cyviRix.Prm.BusinessObject;
using System.Text;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
   public class DocumentLinkingHandler : ExternalDesktopHandler
   {
      #region constructors

      public DocumentLinkingHandler(PrmDOForm parentForm, UserControl parentControl)
         : base(parentForm, parentControl)
      {
      }

      #endregion

      #region private

         protected void GenerateRowHeader(StringBuilder sb, ref bool oddRow)
         {
            // Opens a row whose background alternates through the ref flag: false gives whitesmoke
            // and flips the flag to true, so the next row is white. The caller writes the cells
            // and closes the row.
            sb.AppendFormat("<tr class='small' bgcolor='{0}' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>", 
                                                                          oddRow ? "white" : "whitesmoke");
            oddRow = !oddRow;
         }

         private string GetHTML(bool bForPrinting)
         {
            StringBuilder sb = new StringBuilder();

            // The as cast yields null when EntityList is null or is another list type, and the
            // first message below reports that case instead of throwing.
            IEntityObjectList<BusinessObject.DocumentLinkingDesktop> entities = desktopBrowser.EntityList as IEntityObjectList<BusinessObject.DocumentLinkingDesktop>;

            string notFound = "";
            if (entities == null)
            {
               notFound = "Unlinked document information could not be loaded.";
            }
            if (entities != null && entities.Count == 0)
            {
               notFound = "No unlinked document information matchs the selected criteria.";
            }

            // Either message ends rendering early, so no data table is written and the host height
            // below stays unchanged.
            if (!string.IsNullOrEmpty(notFound))
            {
               sb.AppendFormat("<TABLE width='100%'> <TR class='normalWhiteNonHeader'>  <TD align='left' width='100%'> {0} </TD> </TR> </TABLE>", notFound);
               return sb.ToString();
            }

            sb.Append("<table id='idTblData' class='desktoptable' width='100%' cellpadding='4' cellspacing='0' border='0' >");
            // Four column widths are declared, but each row fills only the first three cells.
            sb.Append("  <col width='60%' /><col width='20%' /><col width='20%' /><col id='idHeaderSBWidth' width='1px' />");

            bool odd = false;

            foreach (BusinessObject.DocumentLinkingDesktop desktop in entities)
            {
               GenerateRowHeader(sb, ref odd);

               sb.Append("<td><a href='#' title='" + desktop.FolderName + "' onclick='cyviRix.DocumentLinkingHandler.OpenDocumentLinking(\"" + desktop.DocumentLinkingFolderTypeUid.ToString() + "\")'>");
               sb.Append(desktop.FolderName + "</a></td>");

               sb.AppendFormat("<td>{0}</td>", desktop.UnlinkedCount);

               sb.AppendFormat("<td>{0}</td>", desktop.ProcessCount);

               sb.AppendLine("</tr>");
            }

            sb.Append("</table>");
            // Each render that reaches the data table adds one pixel to the host control's height.
            parentControl.Height++;
            return sb.ToString();
         }

         public void OpenDocumentLinking(string uid)
         {
            // new Guid throws FormatException for text that is not a Guid, and nothing here
            // catches it.
            UI.PrmGeneralControls.Misc.DocumentLinking.ControlDocumentLinking.DocumentLinking(new Guid(uid));
         }

      #endregion

      #region public

         public string HTML
         {
            get
            {
               try
               {
                  if (formDesktop != null && formDesktop.SettingUp)
                  {
                     return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'><tr><td><b>Setting Up</b><td></tr></table>";
                  }
                  return this.GetHTML(false);
               }
               catch (Exception ex)
               {
                  // and let them know things about it
                  return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'><tr><td><b>Server Error: </b>" + ex.Message + "</td></tr></table>";
               }
            }
         }

      #endregion
   }
}
