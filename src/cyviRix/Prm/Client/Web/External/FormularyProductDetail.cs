/*
 * Builds an HTML fragment describing a drug item's formulary standing for the product form that
 * owns this handler. GetHTML reads the drug item from that form and runs one view query keyed on
 * the item's MEDID and formulary uids. It then writes a table with a caption, a header and one row
 * per non-alternative result. When more than one row came back, it adds a second header with one
 * row per alternative. Each row, header rows included, takes its background from RowColor, which
 * flips the shared _oddRow flag on each call, so the striping depends on how many rows the same
 * instance has already written.
 */
using System;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;
using System.Text;
using System.Net;
using cyviRix.FrameworkBO.Util.RxFDB;
using cyviRix.Prm.Client.UI.PrmGeneralForms.Edit;
using cyviRix.Framework.Util;
using System.Linq;
using System.Net.Http;

namespace cyviRix.Prm.Client.Web.External
{
    public class FormularyProductDetail : ExternalHandler
    {
        const String bgcolor = "#ffffff";

        /// <summary>
        /// Striping state, false before the first row; RowColor flips it before choosing a color.
        /// Nothing resets it, so a second GetHTML call on the same instance continues the
        /// alternation from where the first one ended.
        /// </summary>
        bool _oddRow = false;
        
        /// <summary>
        /// When no form is passed, the form is taken from the parent control's Tag, which must then
        /// hold a PrmDOForm or the cast throws; GetHTML further needs that form to be a
        /// FormFormularyProduct.
        /// </summary>
        public FormularyProductDetail(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            if (parentForm == null)
            {
                this.parentForm = (PrmDOForm)parentControl.Tag;
            }
        }

        /// <summary>
        /// Returns the background for the next row. Starting from false, the first call sets the
        /// flag to true and returns "white", the second sets it back to false and returns
        /// "whitesmoke", and so on.
        /// </summary>
        private String RowColor()
        {
            _oddRow = !_oddRow;
            if (!_oddRow) return "whitesmoke"; else return "white";
        }

        /// <summary>
        /// Writes a two-cell label/value row with the bold label cell at a fifth of the width. Both
        /// texts are HTML-encoded first and only then have newlines turned into &lt;br/&gt;, so the
        /// break tags survive while any markup in the input is escaped; reversing the order would
        /// escape the breaks as well.
        /// </summary>
        private void AddHtmlRow(StringBuilder html, String colName, String colValue)
        {
            html.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>");
            html.Append("<td style='font-weight: bold' width='20%'>" + WebUtility.HtmlEncode(colName).Replace("\n", "<br/>") + "</td>");
            html.Append("<td>");
            html.Append(WebUtility.HtmlEncode(colValue).Replace("\n", "<br/>"));
            html.Append("</td>");
            html.Append("</tr>");
        }

        /// <summary>
        /// Returns the whole table as one string ending in a line break. The drug item, and through
        /// it every query parameter, is read by casting the form to FormFormularyProduct, so any
        /// other form type makes the cast throw.
        /// </summary>
        public String GetHTML()
        {
            // The same object context backs both the eligibility lookup and the dispensable view
            // factory below.
            ObjectContext context = parentForm.ObjectContext;
            DrugItem drugItem = ((FormFormularyProduct)parentForm).DrugItem;
            ListFormularyIdentifier identifier = ((FormFormularyProduct)parentForm).ListFormularyIdentifier;

            // Load the patient's eRx eligibility.
            var patientEligibility = drugItem.PatienteRxEligibilityUid == Guid.Empty ?
                null :
                new PatienteRxEligibilityFactory(parentForm.ObjectContext).FindObject(drugItem.PatienteRxEligibilityUid);

            StringBuilder html = new StringBuilder("");
            ViewFindDispensableFactory findDispensableFactory = new ViewFindDispensableFactory(context);
            // Runs the LoadViewFindDispensable fetch with a flat array of name/value pairs. Each
            // optional formulary uid that equals Guid.Empty is sent as null instead. The (Object)
            // cast gives both branches of each conditional a common type, since a Guid and null
            // have none otherwise. Rows in the result are told apart later by their IsAlternative
            // flag.
            IEntityObjectList<ViewFindDispensable> lst = findDispensableFactory.FetchEntityList("LoadViewFindDispensable", new object[] { "@viewName", "FindDispensableDrug", 
                                                                    "@UserUid", PrmApplication.RuntimeContext.CurrentUserGuid, 
                                                                    "@medid", drugItem.MEDID,
                                                                    "@classid", null,
                                                                    "@descsearch", " %",
                                                                    "@maxRows", 1,
                                                                    "@hicl", null,
                                                                    "@mnid", null,
                                                                    "@gcnseqno", null,
                                                                    "@includeUserDefined", 1,
                                                                    "@includeBrandName", 1,
                                                                    "@includeGenericName", 1,
                                                                    "@includeObsolete", 1,
                                                                    "@includeInactive", 1,
                                                                    "@AbbreviateCopay", 0,
                                                                    "@includeFormularyAlternatives", 1,
                                                                    "@FormularyVendorUid", drugItem.FormularyVendorUid != Guid.Empty ?
                                                                        (Object)drugItem.FormularyVendorUid : null,
                                                                    "@FormularyIdentifierUid", drugItem.FormularyIdentifierUid != Guid.Empty ?
                                                                        (Object)drugItem.FormularyIdentifierUid : null,
                                                                    "@FormularyOrgUid", drugItem.FormularyOrgUid != Guid.Empty ?
                                                                        (Object)drugItem.FormularyOrgUid : null,
                                                                    "@FormularyAlternativesOrgUid", drugItem.FormularyAlternativesOrgUid != Guid.Empty ?
                                                                        (Object)drugItem.FormularyAlternativesOrgUid : null,
                                                                    "@FormularyCopayOrgUid", drugItem.FormularyCopayOrgUid != Guid.Empty ?
                                                                        (Object)drugItem.FormularyCopayOrgUid : null,
                                                                    "@FormularyCoverageOrgUid", drugItem.FormularyCoverageOrgUid != Guid.Empty ?
                                                                        (Object)drugItem.FormularyCoverageOrgUid : null,
                                                                    "@PatienteRxEligibilityUid", drugItem.PatienteRxEligibilityUid != Guid.Empty ?
                                                                        (Object)drugItem.PatienteRxEligibilityUid : null
                                                                    });


            String prodName = null;
            String className = null;
            // Keeps the name and class of the last non-alternative row seen. If no such row
            // exists, both stay null and the caption is built from a null product name.
            foreach (ViewFindDispensable fi in lst)
            {
                if (!fi.IsAlternative)
                {
                    prodName = fi.DescDisplay;
                    className = fi.ClassDescription;
                }
            }

            // The caption and header rows use colspan='8' and eight th cells, matching the eight
            // cells every data row writes. Each header row still calls RowColor and so consumes a
            // stripe: the caption is white, the header whitesmoke, and the first product row white
            // again.
            html.Append("<table width='100%'>");
            html.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='3'>");
            html.Append("<td style='text-align:center' nowrap colspan='8'><div class='caption'>Formulary " + WebUtility.HtmlEncode(prodName) + "</div></td>");
            html.Append("</tr>");
            html.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:top'>");
            html.Append("<th style='text-align:left' nowrap>Name</th>");
            html.Append("<th style='text-align:left' nowrap>Formulary Status</th>");
            html.Append("<th style='text-align:left' nowrap>Cost</th>");
            html.Append("<th style='text-align:left' nowrap>Copay</th>");
            html.Append("<th style='text-align:left' nowrap>Coverage Factors</th>");
            html.Append("<th style='text-align:left' nowrap>Type</th>");
            html.Append("<th style='text-align:left' nowrap>Class</th>");
            html.Append("<th style='text-align:left' nowrap>&nbsp;</th>");

            // First pass over the list, writing only rows not flagged as alternatives, each with
            // eight cells in the header's column order.
            foreach (ViewFindDispensable fi in lst)
            {
                if (!fi.IsAlternative)
                {
                    html.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:top'>");
                    // Each empty or null field is drawn as &nbsp; so the cell keeps its height and
                    // borders.
                    if (!String.IsNullOrEmpty(fi.DescDisplay))
                        html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DescDisplay) + "</td>");
                    else
                        html.Append("<td nowrap>&nbsp;</td>");
                    if (!String.IsNullOrEmpty(fi.DisplayFormularyStatusToolTop))
                        html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyStatusToolTop) + "</td>");
                    else
                        html.Append("<td nowrap>&nbsp;</td>");
                    if (!String.IsNullOrEmpty(fi.DisplayFormularyCost))
                        html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyCost) + "</td>");
                    else
                        html.Append("<td nowrap>&nbsp;</td>");
                    // Copay and coverage content goes in without HtmlEncode, so whatever HTML
                    // those members return renders as markup, unlike the encoded text cells around
                    // them.
                    html.Append("<td nowrap>" + fi.HTMLFormularyCopay + "</td>");

                    // patientEligibility is null when the drug has no prescription eligibility uid, and
                    // HTMLFormularyCoverageFactors receives that null.
                    html.Append("<td>" + fi.HTMLFormularyCoverageFactors(patientEligibility) + "</td>");

                    if (!String.IsNullOrEmpty(fi.DisplayFormularyDrugType))
                        html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyDrugType) + "</td>");
                    else
                        html.Append("<td nowrap>&nbsp;</td>");
                    if (!String.IsNullOrEmpty(fi.DisplayFormularyDrugClass))
                        html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyDrugClass) + "</td>");
                    else
                        html.Append("<td nowrap>&nbsp;</td>");
                    // The eighth column stays blank for the product itself; only the alternatives
                    // section fills that position, with a source.
                    html.Append("<td nowrap>&nbsp;</td>");

                    html.Append("</tr>");
                }
            }

            // The alternatives block is chosen by row count alone. One product row plus two
            // alternatives gives Count 3, so the block is written; a single returned row gives
            // Count 1 and skips it.
            if (lst.Count > 1)
            {
                html.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='3'>");
                html.Append("<td style='text-align:center' nowrap colspan='8'><br/><br/><div class='caption'>Formulary Related Alternatives</div></td>");
                html.Append("</tr>");
                // This header mirrors the first one, except that its last column is labeled
                // Source.
                html.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:top'>");
                html.Append("<th style='text-align:left' nowrap>Name</th>");
                html.Append("<th style='text-align:left' nowrap>Formulary Status</th>");
                html.Append("<th style='text-align:left' nowrap>Cost</th>");
                html.Append("<th style='text-align:left' nowrap>Copay</th>");
                html.Append("<th style='text-align:left' nowrap>Coverage Factors</th>");
                html.Append("<th style='text-align:left' nowrap>Type</th>");
                html.Append("<th style='text-align:left' nowrap>Class</th>");
                html.Append("<th style='text-align:left' nowrap>Source</th>");

                // Second pass over the same list, writing only rows flagged as alternatives, in
                // the order the query returned them.
                foreach (ViewFindDispensable fi in lst)
                {
                    if (fi.IsAlternative)
                    {
                        // Alternative rows keep drawing on the same stripe sequence, so their
                        // colors continue from the last header row rather than restarting.
                        html.Append("<tr class='small' bgcolor='" + RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:top'>");
                        if (!String.IsNullOrEmpty(fi.DescDisplay))
                        {
                            html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DescDisplay) + "</td>");
                        }
                        else
                        {
                            html.Append("<td nowrap>&nbsp;</td>");
                        }
                        if (!String.IsNullOrEmpty(fi.DisplayFormularyStatusToolTop))
                        {
                            html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyStatusToolTop) + "</td>");
                        }
                        else
                        {
                            html.Append("<td nowrap>&nbsp;</td>");
                        }
                        if (!String.IsNullOrEmpty(fi.DisplayFormularyCost))
                        {
                            html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyCost) + "</td>");
                        }
                        else
                        {
                            html.Append("<td nowrap>&nbsp;</td>");
                        }
                        html.Append("<td nowrap>" + fi.HTMLFormularyCopay + "</td>");

                        html.Append("<td>" + fi.HTMLFormularyCoverageFactors(patientEligibility) + "</td>");

                        // Here emptiness is tested on DrugTypeDesc and, in the next check, on
                        // ClassDescription, while the text written is DisplayFormularyDrugType and
                        // DisplayFormularyDrugClass.
                        if (!String.IsNullOrEmpty(fi.DrugTypeDesc))
                        {
                            html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyDrugType) + "</td>");
                        }
                        else
                        {
                            html.Append("<td nowrap>&nbsp;</td>");
                        }
                        if (!String.IsNullOrEmpty(fi.ClassDescription))
                        {
                            html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyDrugClass) + "</td>");
                        }
                        else
                        {
                            html.Append("<td nowrap>&nbsp;</td>");
                        }
                        // The source cell has no empty check, so an empty value leaves the cell
                        // blank rather than &nbsp;.
                        html.Append("<td nowrap>" + WebUtility.HtmlEncode(fi.DisplayFormularyDrugSource) + "</td>");
                        // Each alternative row closes after its eighth cell, the source, keeping
                        // it aligned with the header above.
                        html.Append("</tr>");
                    }
                }
            }

            // The table is closed after either section, and the trailing <br /> separates it from
            // whatever the caller places after the fragment.
            html.Append("</table>");
            html.Append("<br />");
            return html.ToString();
        }
    }
}
