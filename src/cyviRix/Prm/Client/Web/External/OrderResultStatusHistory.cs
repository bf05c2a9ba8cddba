/*
 * Builds an HTML fragment for one observation order: a header with the patient's name and
 * procedure, the order's result-status change history with the newest entries first, and, when a
 * visit uid is given, a detailed results block for that order with its observation values and the
 * items that still have no value. GetHTML drives the whole process. It reads entities through
 * factories bound to the parent form's ObjectContext and appends markup to a single StringBuilder,
 * passing data values through HtmlWriter.HTMLEncode. RowColor flips a shared field on each call,
 * so consecutive rows alternate between white and whitesmoke, and the field is never reset, so the
 * alternation carries over between calls on the same instance. When the order or its history is
 * not found, GetHTML returns only a centred message table from GenerateErrorMessageTable, and
 * FormatComments tidies the note text shown in each value's comment cell.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Neo.Core;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.Report;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.Client.UI.Messaging;

namespace cyviRix.Prm.Client.Web.External
{
    /// <summary>
    /// Class OrderResultStatusHistory.
    /// </summary>
    public class OrderResultStatusHistory : ExternalHandler
    {
        /// <summary>
        /// The _odd row
        /// </summary>
        private bool _oddRow;

        /// <summary>
        /// The WEB background color tag
        /// </summary>
        private String bgcolor = cyviRix.Prm.Client.UI.BaseControls.UIStandard.WebBackgroudColorTag;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderResultStatusHistory" /> class.
        /// </summary>
        /// <param name="parentForm">The parent form.</param>
        /// <param name="parentControl">The parent control.</param>
        public OrderResultStatusHistory(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // When no form is passed, the form comes from the control's Tag. A null Tag leaves
            // parentForm null, which makes GetHTML fail when it reads ObjectContext, and a Tag
            // that is not a PrmDOForm makes this cast throw InvalidCastException.
            if (parentForm == null)
                this.parentForm = (PrmDOForm)parentControl.Tag;
        }

        /// <summary>
        /// Rows the color.
        /// </summary>
        /// <returns>System.String.</returns>
        private string RowColor()
        {
            // The field is flipped before it is read, so a fresh instance answers white,
            // whitesmoke, white and so on. Header and wrapper rows also take a colour, so the
            // first data row of a table does not necessarily get white.
            _oddRow = !_oddRow;

            // Every row built with this colour also calls hiliteRow and setTrBgColor on mouse over
            // and out, so the page that hosts the fragment must define both script functions.
            return _oddRow ? "white" : "whitesmoke";
        }

        /// <summary>
        /// Generates the error message table.
        /// </summary>
        /// <param name="_sErrorMessage">The s error message.</param>
        /// <param name="_htmlWriter">The HTML writer.</param>
        /// <returns>System.String.</returns>
        private string GenerateErrorMessageTable(string _sErrorMessage, HtmlWriter _htmlWriter)
        {
            // Builds a full-width, borderless table of three rows: an empty 50px row, a centred,
            // bold, small-font cell holding the message, and another empty 50px row. The padding
            // keeps the message vertically spaced inside whatever container shows the fragment.
            StringBuilder _sResult = new StringBuilder();

            _sResult.Append("<table width='100%' cellpadding='0' cellspacing='0' border='0'>");
            _sResult.Append("<tr><td style='width:100%; height:50px'></td></tr>");
            _sResult.Append("<tr>");
            _sResult.Append("<td style='width:100%; font-size:small; font-weight:bold; text-align:center'>");
            // The message is encoded, so any markup characters in it appear as literal text.
            _sResult.Append(_htmlWriter.HTMLEncode(_sErrorMessage));
            _sResult.Append("</td>");
            _sResult.Append("</tr>");
            _sResult.Append("<tr><td style='width:100%; height:50px'></td></tr>");
            _sResult.Append("</table>");

            return _sResult.ToString();
        }

        /// <summary>
        /// Gets the HTML.
        /// </summary>
        /// <param name="strObservationOrderUid">The string observation order uid.</param>
        /// <param name="strVisitUid">The string visit uid.</param>
        /// <param name="strShowCaption">The string show caption.</param>
        /// <returns>System.String.</returns>
        public string GetHTML(string strObservationOrderUid, string strVisitUid, string strShowCaption)
        {
            // One HtmlWriter and one StringBuilder serve the whole call, and every early return
            // hands back only what has been appended so far.
            HtmlWriter _htmlWriter = new HtmlWriter();

            StringBuilder _sResult = new StringBuilder();
            // All factories below share this context. parentForm must be non-null here, either as
            // passed in or as taken from the control's Tag in the constructor.
            ObjectContext _objectContext = this.parentForm.ObjectContext;

            ObservationOrderFactory _factoryObservationOrder = new ObservationOrderFactory(_objectContext);
            // new Guid throws FormatException for malformed text and ArgumentNullException for a
            // null uid, so the order uid must be a valid Guid string.
            IEntityObjectList<ObservationOrder> _listObservationOrder =
                _factoryObservationOrder.Find("ObservationOrderUid={0}", new Guid(strObservationOrderUid));
            // A missing order ends the call with only the message table, so no caption and no
            // history are rendered.
            if (_listObservationOrder == null || _listObservationOrder.Count <= 0)
            {
                string sErrorMessage = "Observation order was not found.";
                _sResult.AppendFormat("{0}", GenerateErrorMessageTable(sErrorMessage, _htmlWriter));
                return _sResult.ToString();
            }

            // Only the first match is used. The patient, procedure and HL7 lookups below all
            // depend on this order.
            ObservationOrder _observationOrder = _listObservationOrder[0];

            ViewOrderResultStatusHistoryFactory _factoryHistory = new ViewOrderResultStatusHistoryFactory(_objectContext);
            // The history view is filtered by the same order uid, passed here as the raw string
            // rather than the parsed Guid.
            IEntityObjectList<ViewOrderResultStatusHistory> _listHistory =
                _factoryHistory.Find("ObservationOrderUid={0}", strObservationOrderUid);
            // An order without history also returns only the message table, even though the order
            // itself exists, and the HL7 results block is not reached.
            if (_listHistory == null || _listHistory.Count <= 0)
            {
                string sErrorMessage = "No result status history was found.";
                _sResult.AppendFormat("{0}", GenerateErrorMessageTable(sErrorMessage, _htmlWriter));
                return _sResult.ToString();
            }
            // With the newest modification first, the history table reads from the latest status
            // change back to the earliest.
            _listHistory.Sort("HistoryLastModifiedDate", SortDirection.Descending);

            // The name starts as "N/A" and is replaced only by non-null columns. For example,
            // FirstName "Ann" and LastName "Lee" give "Ann Lee".
            string _sPatientName = "N/A";
            PersonFactory _factoryPatientPerson = new PersonFactory(_objectContext);
            IEntityObjectList<Person> _listPatientPerson = _factoryPatientPerson.Find("PersonUid={0}", _observationOrder.PatientUid);
            if (_listPatientPerson != null && _listPatientPerson.Count > 0)
            {
                Person _person = _listPatientPerson[0];
                if (!_person.IsDBNullValue("FirstName"))
                {
                    _sPatientName = _person.FirstName;
                }
                if (!_person.IsDBNullValue("LastName"))
                {
                    // The ternary joins the two parts with one space when a first name is already
                    // present, and uses the last name alone when the current text is null or
                    // empty.
                    _sPatientName = string.IsNullOrEmpty(_sPatientName) ?
                        _person.LastName : _sPatientName + " " + _person.LastName;
                }
            }

            // The procedure text is "(code) description" when a code exists, for example Code
            // "85025" with ShortDescription "CBC" gives "(85025) CBC". With a null code only the
            // description is shown. Without a linked procedure the text stays "N/A".
            string _sProcedure = "N/A";
            if (_observationOrder.VisitProcedureUid != null && _observationOrder.VisitProcedureUid != Guid.Empty
                    && _observationOrder.VisitProcedure != null && _observationOrder.VisitProcedure.Procedure != null)
            {
                _sProcedure = (_observationOrder.VisitProcedure.Procedure.Code == null ? "" :
                    "(" + _observationOrder.VisitProcedure.Procedure.Code + ") ") +
                    _observationOrder.VisitProcedure.Procedure.ShortDescription;

            }

            // The comparison is exact and case-sensitive, so only the string "True" turns on the
            // captions, here and again in the results block. "true" or "1" leaves them off.
            bool bShowCaption = strShowCaption == "True";
            if (bShowCaption)
            {
                String _sCaption = "Result Status History";
                _sResult.AppendFormat("<div class='caption'>{0}</div>", _htmlWriter.HTMLEncode(_sCaption));
            }

            // The outer table has two wrapper rows, each holding a nested table, with a 10px
            // spacer row between them. The first nested table holds the Patient and Procedure
            // rows, the second holds the history grid.
            _sResult.Append("<table width='100%'>");
            // The wrapper row takes a colour from RowColor as well, which shifts the alternation
            // seen by the rows nested inside it.
            _sResult.Append("<tr valign='top' class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
            _sResult.Append("<td>");
            _sResult.Append("<table width='100%'>");
            _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Patient</td>");
            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_sPatientName) + "</td>");
            _sResult.Append("</tr>");
            _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td style='font-weight: bold' nowrap>Procedure</td>");
            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_sProcedure) + "</td>");
            _sResult.Append("</tr>");
            _sResult.Append("</table>");
            _sResult.Append("</td>");
            _sResult.Append("</tr>");

            // An empty 10px row separates the patient and procedure block from the history grid.
            _sResult.Append("<tr> <td style='height:10px'></td> </tr>");

            _sResult.Append("<tr valign='top' class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
            _sResult.Append("<td>");
            _sResult.Append("<table width='100%'>");
            _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
            _sResult.Append("<th style='font-weight: bold' nowrap>Modify Date and Time</td>");
            _sResult.Append("<th style='font-weight: bold' nowrap>Result Status Name</td>");
            _sResult.Append("<th style='font-weight: bold' nowrap>Modify Person</td>");
            _sResult.Append("</tr>");
            // One row is written per history entry, in the descending date order set above, and
            // each row takes the next alternating colour.
            foreach (ViewOrderResultStatusHistory _history in _listHistory)
            {

                _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
                // The cell is filled only when ChangeDateTime is non-empty. The text shown comes
                // from HistoryLastModifiedDate.
                if (!string.IsNullOrEmpty(_history.ChangeDateTime))
                {
                    // The format gives month/day/year with a 12-hour clock and an AM/PM
                    // designator. The designator and separators follow the current culture.
                    _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_history.HistoryLastModifiedDate.ToString("MM/dd/yyyy hh:mm tt")) + "</td>");
                }
                else
                {
                    // The non-breaking space keeps the empty cell rendered with normal height, so
                    // rows with missing data still line up.
                    _sResult.Append("<td>&nbsp;</td>");
                }
                // An empty or null status name falls through to a blank cell, the same as a
                // missing value.
                if (!string.IsNullOrEmpty(_history.ResultStatusName))
                {
                    _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_history.ResultStatusName) + "</td>");
                }
                else
                {
                    _sResult.Append("<td>&nbsp;</td>");
                }
                // The modifier's name is shown only when the view supplies a non-empty one.
                if (!string.IsNullOrEmpty(_history.ModifyPersonName))
                {
                    _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_history.ModifyPersonName) + "</td>");
                }
                else
                {
                    _sResult.Append("<td>&nbsp;</td>");
                }
                _sResult.Append("</tr>");
            }
            _sResult.Append("</table>");
            _sResult.Append("</td>");
            _sResult.Append("</tr>");

            // This closes the outer table, which ends the part that is always rendered once the
            // order and its history exist.
            _sResult.Append("</table>");

            #region HL7ObservationOrder table

            // result rows
            if (!string.IsNullOrEmpty(strVisitUid) && Guid.Parse(strVisitUid) != Guid.Empty)
            {
                // This block is reached only when the visit uid is non-empty and parses to a
                // non-empty Guid, and Guid.Parse throws FormatException on malformed text. The
                // order list variable is reused here to hold the HL7 orders for the patient and
                // visit.
                _listObservationOrder = null;

                _factoryObservationOrder = null;
                _factoryObservationOrder = new ObservationOrderFactory(_objectContext);
                // The parameter array lists name and value pairs in turn: @PatientUid with the
                // order's patient and @VisitUid with the visit string.
                _listObservationOrder = _factoryObservationOrder.FetchEntityList("LoadHL7ObservationOrder",
                    new object[] { "@PatientUid", _observationOrder.PatientUid, "@VisitUid", strVisitUid });
                // When the fetch returns nothing, no second section is written and the fragment
                // ends after the history table.
                if (_listObservationOrder != null && _listObservationOrder.Count > 0)
                {
                    // Two line breaks separate the results section from the history table above
                    // it.
                    _sResult.Append("</br></br>");
                    if (bShowCaption)
                    {
                        String _sCaption = "Order Results";
                        _sResult.AppendFormat("<div class='caption'>{0}</div>", _htmlWriter.HTMLEncode(_sCaption));
                    }
                    _sResult.Append("<table width='100%'>");
                    _sResult.Append("<tr valign='top' class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
                    _sResult.Append("<td>");
                    // The requested uid is parsed once outside the loop, so each fetched order is
                    // compared as a Guid rather than as text.
                    Guid guidObservationOrderUid = Guid.Parse(strObservationOrderUid);
                    // A single link factory is created here and reused for every range lookup in
                    // both inner loops.
                    RelObservationItemLaboratoryFactory _factoryLabLabs = new RelObservationItemLaboratoryFactory(_objectContext);
                    foreach (cyviRix.Prm.BusinessObject.ObservationOrder _item in _listObservationOrder)
                    {
                        // Orders of the visit other than the requested one are skipped, so only
                        // the matching order gets a results block.
                        if (_item.ObservationOrderUid != guidObservationOrderUid)
                            continue;
                        _sResult.Append("<table width='100%'>");
                        _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
                        // The order summary has nine columns, and each branch below writes exactly
                        // one cell for each column in this order.
                        _sResult.Append("<th style='font-weight: bold' nowrap>Approved</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Procedure</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Results</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Order</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Status</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Date</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Laboratory</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Ordering Provider</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Accession Number</td>");
                        _sResult.Append("</tr>");

                        _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");

                        // The approval time uses the same 12-hour month/day/year format as the
                        // history grid.
                        if (!_item.IsDBNullValue("ApproveDate"))
                        {
                            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_item.ApproveDate.ToString("MM/dd/yyyy hh:mm tt")) + "</td>");
                        }
                        else
                        {
                            _sResult.Append("<td>&nbsp;</td>");
                        }

                        // The procedure text is built as in the header, but the fallback here is
                        // "NA" rather than "N/A".
                        if (_item.VisitProcedureUid != null && _item.VisitProcedureUid != Guid.Empty
                            && _item.VisitProcedure != null && _item.VisitProcedure.Procedure != null)
                        {
                            string sProcedureName = (_item.VisitProcedure.Procedure.Code == null ? "" :
                                "(" + _item.VisitProcedure.Procedure.Code + ") ") +
                                _item.VisitProcedure.Procedure.ShortDescription;

                            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(sProcedureName) + "</td>");
                        }
                        else
                        {
                            _sResult.Append("<td>NA</td>");
                        }

                        // Only the three listed flags get yellow-background, red-text
                        // highlighting. Any other flag value is shown in a plain cell, and a null
                        // flag column gives a blank cell.
                        if (!_item.IsDBNullValue("AbnormalFlag"))
                        {
                            if (
                                (_item.AbnormalFlag == ObservationOrder.AbnormalFlagEnum.AbnormalCriticalHigh)
                                   || (_item.AbnormalFlag == ObservationOrder.AbnormalFlagEnum.AbnormalCriticalLow)
                                   || (_item.AbnormalFlag == ObservationOrder.AbnormalFlagEnum.AbnormalHigh)
                            )
                            {
                                _sResult.Append("<td style='background-color:Yellow; color:Red;'>" + _htmlWriter.HTMLEncode(EditHL7MessageControl.GetAbnormalFlagString(_item.AbnormalFlag)) + "</td>");

                            }
                            else
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(EditHL7MessageControl.GetAbnormalFlagString(_item.AbnormalFlag)) + "</td>");
                            }
                        }
                        else
                        {
                            _sResult.Append("<td>&nbsp;</td>");
                        }

                        // The Order column shows the name that
                        // ObservationOrder.GetResultStatusName resolves from the status uid
                        // through the shared context.
                        if (!_item.IsDBNullValue("ObservationOrderResultStatusUid"))
                        {
                            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(ObservationOrder.GetResultStatusName(_item.ObservationOrderResultStatusUid, _objectContext)) + "</td>");
                        }
                        else
                        {
                            _sResult.Append("<td>&nbsp;</td>");
                        }

                        // The Status column shows a different field from the Order column: the
                        // order's ResultStatusCode, mapped to text by EditHL7MessageControl.
                        if (!_item.IsDBNullValue("ResultStatusCode"))
                        {
                            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(EditHL7MessageControl.GetResultStatusString(_item.ResultStatusCode)) + "</td>");
                        }
                        else
                        {
                            _sResult.Append("<td>&nbsp;</td>");
                        }

                        // The guard tests the ResultDate column, but ResultDateTime is what is
                        // displayed, and only its date part is shown.
                        if (!_item.IsDBNullValue("ResultDate"))
                        {
                            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_item.ResultDateTime.ToString("MM/dd/yyyy")) + "</td>");
                        }
                        else
                        {
                            _sResult.Append("<td>&nbsp;</td>");
                        }

                        // The laboratory name is shown only when the order has a linked
                        // laboratory.
                        if (_item.Laboratory != null)
                        {
                            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_item.Laboratory.Name) + "</td>");
                        }
                        else
                        {
                            _sResult.Append("<td>&nbsp;</td>");
                        }

                        // The ordering provider needs both a provider and a linked person. The
                        // cell shows the person's InternalName.
                        if (_item.OrderProvider != null && _item.OrderProvider.Person != null)
                        {
                            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_item.OrderProvider.Person.InternalName) + "</td>");
                        }
                        else
                        {
                            _sResult.Append("<td>&nbsp;</td>");
                        }

                        // The accession number is trimmed before encoding, so padded database
                        // values show without surrounding spaces.
                        if (!_item.IsDBNullValue("CyvirixAccessionNumber"))
                        {
                            _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_item.CyvirixAccessionNumber.Trim()) + "</td>");
                        }

                        else
                        {
                            _sResult.Append("<td>&nbsp;</td>");
                        }
                        _sResult.Append("</tr>");

                        _sResult.Append("</table>");
                        _sResult.Append("</td>");
                        _sResult.Append("</tr>");
                        // After the summary, a 10px spacer row and a new wrapper row open the
                        // per-value table that follows.
                        _sResult.Append("<tr> <td style='height:10px'></td> </tr>");
                        _sResult.Append("<tr valign='top' class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
                        _sResult.Append("<td>");
                        _sResult.Append("<table width='100%'>");
                        _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
                        // The value table has ten columns. Both the recorded-value rows and the
                        // missing-item rows below write exactly ten cells each.
                        _sResult.Append("<th style='font-weight: bold' nowrap>Approved By</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Description</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Value</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>H / L</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Normal (min)</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Normal (max)</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Unit</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Status</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Lab Location</td>");
                        _sResult.Append("<th style='font-weight: bold' nowrap>Comment</td>");
                        _sResult.Append("</tr>");

                        // One row is written for each observation value attached to this order.
                        foreach (ObservationValue _value in _item.ObservationValueObservationOrder)
                        {
                            RelObservationItemLaboratory _curItemLab =
                                _factoryLabLabs.FindFirst("ObservationItemUid = {0} and LaboratoryUid = {1}",
                                    _value.ObservationItemUid, _value.LaboratoryUid);

                            _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");

                            // Approval is shown only when a provider, its person and an approval
                            // date are all present. Otherwise the cell is blank.
                            if (
                               _value.ApproveProvider != null
                               && !_value.IsDBNullValue("ApproveDate")
                               && _value.ApproveProvider.Person != null)
                            {
                                String strProvider = _value.ApproveProvider.Person.Name;
                                // The slashes in the short date are replaced by hyphens, so
                                // "name/date" has only one slash. For example, a short date like
                                // 3/4/2024 becomes 3-4-2024, giving "Lee/3-4-2024".
                                strProvider += "/" + _value.ApproveDate.ToShortDateString().Replace("/", "-");
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(strProvider) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }


                            // The value's own non-empty name is preferred. An empty or null name
                            // falls back to the linked observation item's name.
                            if (!_value.IsDBNullValue("Name") && _value.Name.Length > 0)
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_value.Name) + "</td>");
                            }
                            else if (_value.ObservationItem != null)
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_value.ObservationItem.Name) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            // Index 0 holds the opening tag for the Value cell and index 1 the tag
                            // for the H / L cell. Flags not listed in the switch keep a plain "<td>".
                            string[] _resultValues = { "<td>", "<td>" };// first result; second abnormalflag
                            //AbnormalFlag and abnormalFlagCode are two different values 
                            switch (ObservationValue.GetAbnormalFlag(_value.AbnormalFlagCode))
                            {
                                // For Normal and Abnormal codes the H/L cell is black, and the
                                // value cell is red only when TestNormalAgainstRange reports the
                                // value outside its range.
                                case ObservationValue.AbnormalFlagEnum.Normal:
                                case ObservationValue.AbnormalFlagEnum.Abnormal:
                                    _resultValues[1] = "<td style='color:Black;'>";
                                    if (_value.TestNormalAgainstRange() != ObservationValue.RangeEnum.None)
                                    {
                                        _resultValues[0] = "<td style='color:Red;'>";
                                    }
                                    else
                                        _resultValues[0] = "<td style='color:Black;'>";

                                    break;
                                // High and critical flags colour both the value and the H/L cell
                                // red. Flags not listed keep the plain tags from the array.
                                case ObservationValue.AbnormalFlagEnum.AbnormalHigh:
                                case ObservationValue.AbnormalFlagEnum.AbnormalCriticalHigh:
                                case ObservationValue.AbnormalFlagEnum.AbnormalCriticalLow:
                                    _resultValues[1] = "<td style='color:Red;'>";
                                    _resultValues[0] = "<td style='color:Red;'>";
                                    break;
                            }

                            // The value cell opens with index 0 of the array, so the colour chosen
                            // by the switch applies to the value text.
                            if (!_value.IsDBNullValue("ObservationValue"))
                            {
                                _sResult.Append(_resultValues[0] + _htmlWriter.HTMLEncode(_value.ObservationValue) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            // The raw flag code is displayed with the tag from index 1, not the
                            // enum name that GetAbnormalFlag derives from it.
                            if (!_value.IsDBNullValue("AbnormalFlagCode"))
                            {
                                _sResult.Append(_resultValues[1] + _htmlWriter.HTMLEncode(_value.AbnormalFlagCode) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            // The normal range comes from the value's own string fields. Null or
                            // empty strings both give a blank cell.
                            if (!string.IsNullOrEmpty(_value.StringMin))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_value.StringMin) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }


                            if (!string.IsNullOrEmpty(_value.StringMax))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_value.StringMax) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            // The Unit column shows the linked item's Measurement, blank when
                            // there is no item or its column is null.
                            if (_value.ObservationItem != null
                                 && !_value.ObservationItem.IsDBNullValue("Measurement"))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_value.ObservationItem.Measurement) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            // The numeric status id is turned into display text by
                            // ObservationValue.GetResultStatusID_string.
                            if (!_value.IsDBNullValue("ResultStatusID"))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(ObservationValue.GetResultStatusID_string(_value.ResultStatusID)) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            // The location name is shown only when a location is linked and its
                            // Name column is non-null.
                            if (_value.LaboratoryLocation != null && !_value.LaboratoryLocation.IsDBNullValue("Name"))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_value.LaboratoryLocation.Name) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            // The notes are normalised by FormatComments before encoding. The
                            // newlines it keeps are plain characters, which HTML displays as
                            // ordinary whitespace.
                            if (!_value.IsDBNullValue("Notes"))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(FormatComments(_value.Notes)) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }
                            _sResult.Append("</tr>");
                        }

                        // This view lists the observation items expected for this order that have
                        // no recorded value. A new factory is created for each order processed.
                        ViewObservationOrderObservationItemMissingFactory _factoryMissing = new ViewObservationOrderObservationItemMissingFactory(_objectContext);
                        IEntityObjectList<ViewObservationOrderObservationItemMissing> _listMissing =
                            _factoryMissing.Find("ObservationOrderUid = {0}", _item.ObservationOrderUid);

                        // Each missing item becomes a row with the same ten columns. Only the
                        // name, the normal range and the unit can hold data, and the other cells
                        // are blank.
                        foreach (ViewObservationOrderObservationItemMissing _value in _listMissing)
                        {
                            // Missing items have no laboratory of their own, so the range is
                            // looked up with the order's LaboratoryUid together with the item's
                            // uid.
                            RelObservationItemLaboratory _curItemLab =
                                _factoryLabLabs.FindFirst("ObservationItemUid = {0} and LaboratoryUid = {1}",
                                    _value.ObservationItemUid, _item.LaboratoryUid);

                            _sResult.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
                            _sResult.Append("<td>&nbsp;</td>");

                            if (!_value.IsDBNullValue("Name"))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_value.Name) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            _sResult.Append("<td>&nbsp;</td>");
                            _sResult.Append("<td>&nbsp;</td>");

                            // The range is shown only when both bounds exist. If either one is
                            // null, both cells stay blank, so a half range never appears.
                            if (_curItemLab != null
                            && !_curItemLab.IsDBNullValue("StringMin")
                            && !_curItemLab.IsDBNullValue("StringMax"))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_curItemLab.StringMin) + "</td>");
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_curItemLab.StringMax) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            if (_value.ObservationItem != null
                                 && !_value.ObservationItem.IsDBNullValue("Measurement"))
                            {
                                _sResult.Append("<td>" + _htmlWriter.HTMLEncode(_value.ObservationItem.Measurement) + "</td>");
                            }
                            else
                            {
                                _sResult.Append("<td>&nbsp;</td>");
                            }

                            // These three blank cells fill the Status, Lab Location and Comment
                            // columns, keeping the row at ten cells.
                            _sResult.Append("<td>&nbsp;</td>");
                            _sResult.Append("<td>&nbsp;</td>");
                            _sResult.Append("<td>&nbsp;</td>");
                            _sResult.Append("</tr>");
                        }

                        _sResult.Append("</table>");
                        _sResult.Append("</td>");
                        _sResult.Append("</tr>");
                        // A 20px spacer row separates consecutive order blocks.
                        _sResult.Append("<tr> <td style='height:20px'></td> </tr>");
                    }// Level1For
                    // These tags close the wrapper row and table opened before the order loop.
                    _sResult.Append("</td>");
                    _sResult.Append("</tr>");
                    _sResult.Append("</table>");
                }
            }

            #endregion

            // The result is the history markup, followed by the results markup when a visit uid
            // was given and matching orders were found.
            return _sResult.ToString();
        }

        /// <summary>
        /// Formats the comments.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>System.String.</returns>
        private string FormatComments(string text)
        {
            // The text is split into lines, each line is trimmed, blank lines are dropped, and the
            // remaining lines are rejoined with Environment.NewLine. For example, "  a \r\n\r\n
            // \r\n b" becomes "a\r\nb" on Windows.
            StringBuilder sb = new StringBuilder();
            // Separate the text into lines.  
            int newline = 0;
            if (!string.IsNullOrEmpty(text))
            {
                // The split uses only the exact Environment.NewLine sequence, so on Windows a lone
                // "\n" stays inside a line. RemoveEmptyEntries removes only zero-length pieces.
                string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                string trimmedLine = string.Empty;
                foreach (string line in lines)
                {
                    trimmedLine = line.Trim();
                    // Lines that contain only whitespace become empty after trimming and are
                    // skipped here.
                    if (trimmedLine.Length > 0)
                    {
                        // A separator is added only before the second and later kept lines, so the
                        // result has no leading or trailing newline.
                        if (sb.Length > 0)
                        {
                            sb.Append(Environment.NewLine);
                        }
                        sb.Append(trimmedLine);
                        newline++;
                    }
                }
            }
            // Null, empty or all-blank input gives an empty string.
            return sb.ToString();
        }
    }// class
}
