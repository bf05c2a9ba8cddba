/*
 * Renders the Meaningful Use measure rows held in the enclosing desktop browser's EntityList as
 * HTML strings for the hosted page. It also passes through the stage, provider and date-range text
 * of a ControlDesktopMeaningfulUse. HTMLTableHeader and HTMLWithoutTableHeader return a separate
 * header table and body table with matching column widths. HTMLPrint returns one table that
 * includes its own header row. Each HTML property catches any exception and returns an error table
 * with the exception message instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using System.Text;
using cyviRix.Prm.Client.UI.Desktop;

namespace cyviRix.Prm.Client.Web.External.Desktop
{
	public class MeaningfulUseHandler : ExternalDesktopHandler
	{
		public MeaningfulUseHandler(PrmDOForm parentForm, UserControl parentControl) :	base(parentForm, parentControl) {}
		

		#region Getters
		/// <summary>
		/// Builds one table with a header row followed by the data rows. A null EntityList, or one
		/// that is not this list type, yields a prompt to refresh. An empty list yields a no-data
		/// message.
		/// </summary>
		private string GetMeaningfulUseCoreAndMenuSetDataHTML(bool bForPrinting)
		{
			StringBuilder sb = new StringBuilder();
			IEntityObjectList<MeaingfulUseSummaryCoreAndMenuSet> lstMU = desktopBrowser.EntityList as IEntityObjectList<MeaingfulUseSummaryCoreAndMenuSet>;

			if (lstMU == null)
			{
				string strErrorMsg = "Please select Refresh Meaningful Use link to display data.";
				sb.AppendFormat(@"<TABLE width='100%'> <TR class='normalWhiteNonHeader'> <TD align='left' width='100%'> {0} </TD> </TR> </TABLE>", strErrorMsg);
				return sb.ToString();
			}
			else if(lstMU.Count== 0)
			{
				string strMsgNoData = "No Meaningful Use data found for the selected criteria.";
                sb.AppendFormat(@"<TABLE width='100%'> <TR class='normalWhiteNonHeader'>  <TD align='left' width='100%'> {0} </TD> </TR> </TABLE>", strMsgNoData);
				return sb.ToString();
			}

			if (bForPrinting)
			{
				// Only the first row's ProviderLnFn is read for the heading; when it is DB null
				// the heading names all providers.
				if (!lstMU[0].IsDBNullValue("ProviderLnFn"))
				{
					sb.Append("<H4>Meaningful Use Measures for " + lstMU[0].ProviderLnFn + " </H4>");
				}
				else
				{
					sb.Append("<H4>Meaningful Use Measures for all providers</H4>");
				}
			}

			//Create Table tag
			sb.Append("<table class='desktoptable' width='100%'>");
			// The four widths add up to 100% and match the body and header tables below, so
			// separately rendered tables keep aligned columns.
			sb.Append("  <col width='58%' /><col width='14%' /><col width='14%' /><col width='14%' />");

			//Generate table header html
			sb.Append("    <tr class='meaningfulUseHeader'>");
			sb.Append("      <td align='left'>Measure Description</td>");
			sb.Append("      <td align='center'>Numerator &nbsp; &#8260; &nbsp; Denominator</td>");
			sb.Append("      <td align='center'>Current Value</td>");
			sb.Append("      <td align='center'>Goal</td>");
			sb.Append("    </tr>");

			// oddRow starts true, so the first data row is white, and GenerateRowHeader alternates
			// it from there.
			bool oddRow = true;
			string strCategoryName = string.Empty;

			foreach (MeaingfulUseSummaryCoreAndMenuSet muRow in lstMU)
			{
				GenerateRowHeader(sb, ref oddRow);

				// For example, category "Core" with measure 3 gives a bold "Core  3." line above
				// the description. Unlike the split body method, this label ignores
				// SubMeasureNumber.
				strCategoryName = muRow.CategoryName + "&nbsp;&nbsp;" + muRow.MeasureNumber.ToString() + ".</br>";

				sb.AppendFormat("<td><b><font color='black'>{0}</font></b><font color='black'>{1}</font></td>", strCategoryName, muRow.MeasureDesc);

				// A DB-null YesNo marks a numeric measure, shown as numerator ⁄ denominator,
				// current value and goal. These are green when MetGoal is true and bold red
				// otherwise; for example, 45 and 50 render as "45 ⁄ 50".
				if (muRow.IsDBNullValue("YesNo"))
				{
					if (muRow.MetGoal)
					{
						sb.AppendFormat("<td align='center'><font color='{0}'>{1} &#8260; {2}</font></td>", "green", muRow.NumeratorValue, muRow.DenominatorValue);
						sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "green", muRow.CurrentValue);
						sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "green", muRow.GoalDesc);
					}
					else
					{
						sb.AppendFormat("<td align='center'><b><font color='{0}'>{1} &#8260; {2}</font></b></td>", "red", muRow.NumeratorValue, muRow.DenominatorValue);
						sb.AppendFormat("<td align='center'><b><font color='{0}'>{1}</font></b></td>", "red", muRow.CurrentValue);
						sb.AppendFormat("<td align='center'><b><font color='{0}'>{1}</font></b></td>", "red", muRow.GoalDesc);
					}

				}
				else
				{
					// Yes/no measures have no fraction, so that column shows N/A in black. The
					// value column shows CurrentValue when present and the YesNo text otherwise.
					sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "black", "N/A");
					if (muRow.IsDBNullValue("CurrentValue"))
					{
						sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "black", muRow.YesNo);
					}
					else
					{
						sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "black", muRow.CurrentValue);
					}
					sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "black", muRow.GoalDesc);
				}

				// Closes the row that GenerateRowHeader opened.
				sb.AppendFormat("</tr>");
			}
			sb.Append("</table>");
			return sb.ToString();
		}
        /// <summary>
        /// Opens a row whose background follows oddRow (white or whitesmoke), then flips the
        /// caller's flag through ref so consecutive calls alternate. The caller appends the cells
        /// and the closing tr. The mouse handlers call the page script functions hiliteRow and
        /// setTrBgColor.
        /// </summary>
        protected void GenerateRowHeader(StringBuilder sb, ref bool oddRow)
        {
            sb.AppendFormat("<tr class='small' bgcolor='{0}' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>", oddRow ? "white" : "whitesmoke");
            oddRow = !oddRow;
        }
        private string GetTableHeaderHtml()
        {
            IEntityObjectList<MeaingfulUseSummaryCoreAndMenuSet> lstMU = desktopBrowser.EntityList as IEntityObjectList<MeaingfulUseSummaryCoreAndMenuSet>;
            // A null or empty list gives an empty header, while the body method shows the matching
            // message table instead.
            if (lstMU == null)
            {
                return string.Empty;
            }

            if (lstMU.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("<table id='idTblHdr' class='desktoptable' width='100%' cellpadding='4' cellspacing='0' border='0'>");
            // Adds a fifth, empty 1px column with id idHeaderSBWidth that the body table lacks.
            // The four percentage widths match the body.
            sb.Append("  <col width='58%' /><col width='14%' /><col width='14%' /><col width='14%' /><col id='idHeaderSBWidth' width='1px' />");
            sb.Append("    <tr class='meaningfulUseHeader'>");
            sb.Append("      <td align='left'>Measure Description</td>");
            sb.Append("      <td align='center'>Numerator &nbsp; &#8260; &nbsp; Denominator</td>");
            sb.Append("      <td align='center'>Current Value</td><td align='center'>Goal</td>");
            sb.Append("      <td align='center'></td>");
            sb.Append("    </tr>");
            sb.Append("</table>");
            return sb.ToString();
        }
        /// <summary>
        /// Body counterpart to GetTableHeaderHtml, with the same messages for a null or empty list
        /// but no header row.
        /// </summary>
        private string GetMeaningfulUseCoreAndMenuSetDataWithoutTableHeaderHtml()
        {
            StringBuilder sb = new StringBuilder();
            IEntityObjectList<MeaingfulUseSummaryCoreAndMenuSet> lstMU = desktopBrowser.EntityList as IEntityObjectList<MeaingfulUseSummaryCoreAndMenuSet>;

            if (lstMU == null)
            {
                string strErrorMsg = "Please select Refresh Meaningful Use link to display data.";
                sb.AppendFormat(@"<TABLE width='100%'> <TR class='normalWhiteNonHeader'> <TD align='left' width='100%'> {0} </TD> </TR> </TABLE>", strErrorMsg);
                return sb.ToString();
            }
            else if (lstMU.Count == 0)
            {
                string strMsgNoData = "No Meaningful Use data found for the selected criteria.";
                sb.AppendFormat(@"<TABLE width='100%'> <TR class='normalWhiteNonHeader'>  <TD align='left' width='100%'> {0} </TD> </TR> </TABLE>", strMsgNoData);
                return sb.ToString();
            }


            sb.Append("<table class='desktoptable' width='100%' cellpadding='4' cellspacing='0' border='0'>");
            sb.Append("  <col width='58%' /><col width='14%' /><col width='14%' /><col width='14%' />");

            bool oddRow = true;
            string strCategoryName = string.Empty;

            foreach (MeaingfulUseSummaryCoreAndMenuSet muRow in lstMU)
            {
                GenerateRowHeader(sb, ref oddRow);


                // Without a sub measure the label is "Category N.". With one, for example category
                // "Core", measure 4 and sub 1, it becomes "Core 4 - Sub Measure 1". A category
                // equal to "Objective" in any letter case uses "Measure" instead of "Sub Measure".
                if (muRow.IsDBNullValue("SubMeasureNumber"))
                {
                    strCategoryName = muRow.CategoryName + "&nbsp;&nbsp;" + muRow.MeasureNumber.ToString() + ".</br>";
                }
                else
                {
                    if (muRow.CategoryName.ToUpper() != "OBJECTIVE")
                    {
                        strCategoryName = muRow.CategoryName + "&nbsp;&nbsp;" + muRow.MeasureNumber.ToString() + "&nbsp;&nbsp;-&nbsp;&nbsp;Sub Measure" + "&nbsp;&nbsp;" + muRow.SubMeasureNumber.ToString() + ".</br>";
                    }
                    else
                    {
                        strCategoryName = muRow.CategoryName + "&nbsp;&nbsp;" + muRow.MeasureNumber.ToString() + "&nbsp;&nbsp;-&nbsp;&nbsp;Measure" + "&nbsp;&nbsp;" + muRow.SubMeasureNumber.ToString() + ".</br>";
                    }
                }
                sb.AppendFormat("<td><b><font color='black'>{0}</font></b><font color='black'>{1}</font></td>", strCategoryName, muRow.MeasureDesc);
                // Cell colours and content follow the same rules as the single-table method above.
                if (muRow.IsDBNullValue("YesNo"))
                {
                    if (muRow.MetGoal)
                    {
                        sb.AppendFormat("<td align='center'><font color='{0}'>{1} &#8260; {2}</font></td>", "green", muRow.NumeratorValue, muRow.DenominatorValue);
                        sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "green", muRow.CurrentValue);
                        sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "green", muRow.GoalDesc);
                    }
                    else
                    {
                        sb.AppendFormat("<td align='center'><b><font color='{0}'>{1} &#8260; {2}</font></b></td>", "red", muRow.NumeratorValue, muRow.DenominatorValue);
                        sb.AppendFormat("<td align='center'><b><font color='{0}'>{1}</font></b></td>", "red", muRow.CurrentValue);
                        sb.AppendFormat("<td align='center'><b><font color='{0}'>{1}</font></b></td>", "red", muRow.GoalDesc);
                    }

                }
                else
                {
                    sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "black","N/A");
                    if (muRow.IsDBNullValue("CurrentValue"))
                    {
                        sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "black", muRow.YesNo);
                    }
                    else
                    {
                        sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "black", muRow.CurrentValue);
                    }
                    sb.AppendFormat("<td align='center'><font color='{0}'>{1}</font></td>", "black", muRow.GoalDesc);
                }
                sb.AppendFormat("</tr>");
            }
            sb.Append("</table>");
            return sb.ToString();
        }
        #endregion Getters

        #region Public Properties
        /// <summary>
        /// These getters require the enclosing browser to be a ControlDesktopMeaningfulUse; with
        /// any other type the as cast gives null and reading the property throws.
        /// </summary>
        public string SelectStageVersion
		{
			get
			{
				var control = desktopBrowser as ControlDesktopMeaningfulUse;
				return control.SelectStageVersion;
			}
		}

		public string ProviderName
		{
			get
			{
				var control = this.desktopBrowser as ControlDesktopMeaningfulUse;
				return control.ProviderName;
			}
		}
		
		public string ReportDateRange
		{
			get
			{
				var control = this.desktopBrowser as ControlDesktopMeaningfulUse;
				return control.ReportDateRange;
			}
		}


		#endregion Public Properties
		
		#region Public Functions
		public string HTMLPrint
		{
			get
			{
				try
				{
					// Passes false, so the output carries the table's own header row but no
					// provider heading.
					return GetMeaningfulUseCoreAndMenuSetDataHTML(false);
				}
				catch (Exception exception)
				{
					return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" + 
						"<tr><td><b>Server Error: </b>" + exception.Message + "</td>" + "</tr></table>";
				}
			}
		}


		public string HTMLTableHeader
		{
			get
			{
				try
				{
					// While the desktop form reports SettingUp, a placeholder table is returned
					// and EntityList is not read. A null formDesktop skips this check.
					if (formDesktop != null && formDesktop.SettingUp)
					{
						return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" + "<tr><td><b>Setting Up</b><td></tr></table>";
					}
					else
					{
						return GetTableHeaderHtml();
					}

				}
				catch (Exception exception)
				{
					return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" + 
						"<tr><td><b>Server Error: </b>" + exception.Message + "</td>" + "</tr></table>";
				}
			}
		}

		/// <summary>
		/// Body counterpart to HTMLTableHeader, with the same setting-up placeholder and the same
		/// handling of errors as an error table.
		/// </summary>
		public string HTMLWithoutTableHeader
		{
			get
			{
				try
				{
					if (formDesktop != null && formDesktop.SettingUp)
					{
						return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" + "<tr><td><b>Setting Up</b><td></tr></table>";
					}
					else
					{
						return GetMeaningfulUseCoreAndMenuSetDataWithoutTableHeaderHtml();
					}

				}
				catch (Exception exception)
				{
					return "<table id='sysError' class='std' width='100%' style='table-layout: fixed' cellpadding='1' cellspacing='0'>" + 
						"<tr><td><b>Server Error: </b>" + exception.Message + "</td>" + "</tr></table>";
				}
			}
		}
		#endregion Public Functions
	}

}
