/*
 * Renders the log entries held by a ControlDesktopCacheMonitor as an HTML table for a desktop
 * panel. The constructor finds that control from parentControl once and keeps it in dcm. The HTML
 * property then returns one of three things: a Setting Up placeholder, the table from GetHTML with
 * one striped row per log string, or a Server Error table for any exception.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Neo.Core;

using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Desktop;

using cyviRix.Prm.Client.UtilityLibrary;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.ListBuilder;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
   public class CacheMonitorHandler : ExternalDesktopHandler
	{
      /// <summary>
      /// Set only by the constructor. If it is null, GetHTML throws and the HTML getter turns that
      /// into the Server Error table.
      /// </summary>
      protected ControlDesktopCacheMonitor dcm = null;

      #region constructors

      public CacheMonitorHandler(PrmDOForm parentForm, UserControl parentControl)
         : base(parentForm, parentControl)
      {
         dcm = Uty.GetParentControl<ControlDesktopCacheMonitor>(parentControl);
      }

      #endregion

      #region private

      private string GetHTML(bool bForPrinting)
      {
         StringBuilder sb = new StringBuilder();

         sb.Append("<table class='desktoptable' width='100%'><col width='100%' />");
         sb.Append("<tr class='insideGreyHeaderSmall'><td>Log</td></tr>");

         // Starts true, so the first row is white and later rows alternate with whitesmoke.
         // GenerateRowHeader flips the flag through ref.
         bool odd = true;
         foreach (string log in dcm.Logs)
         {
            GenerateRowHeader(sb, ref odd);
            sb.AppendFormat("<td>{0}</td>", log);
            sb.AppendLine("</tr>");
         }
         sb.Append("</table>");
         return sb.ToString();
      }

      protected void GenerateRowHeader(StringBuilder sb, ref bool oddRow)
      {
         sb.AppendFormat("<tr class='small' bgcolor='{0}' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>", oddRow ? "white" : "whitesmoke");
         oddRow = !oddRow;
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
