/*
 * Builds the HTML for a formulary organization's detail pane on a FormFormularyOrg window. The
 * first table lists the organization's name and whichever formulary status fields and notes are
 * set. If the visit's primary insurance names a copay organization, a second table follows with
 * that organization's copay summaries. Those summaries are loaded, sorted with
 * CopaySummaryComparer, and filtered to the latest list effective date that is already past.
 * RowColor alternates row shading by flipping the shared _oddRow field on every call. GetHTML
 * resets that field before the copay table so that table starts on white.
 */
using System;
using System.Windows.Forms;
using Neo.Core;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralForms.Edit;
using cyviRix.Prm.Client.UI.Report;
using cyviRix.Prm.Client.Web.Html;
using cyviRix.Prm.BusinessObject;
using System.Text;
using System.Collections;
using cyviRix.Prm.Client.Common;

namespace cyviRix.Prm.Client.Web.External
{
    public class FormularyOrgDetail : ExternalHandler
    {
        private const string bgcolor = "#ffffff";

        /// <summary>
        /// Starts false, so the first RowColor call returns "white". It is not reset at the start
        /// of GetHTML, so on a later call the first table's shading depends on how many rows
        /// earlier calls wrote.
        /// </summary>
        private bool _oddRow;

        public FormularyOrgDetail(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            if (parentForm == null)
            {
                this.parentForm = (PrmDOForm)parentControl.Tag;
            }
        }

        /// <summary>
        /// Flips the shading on each call and reports the new state: successive calls give "white",
        /// "whitesmoke", "white", and so on. Every row must call it exactly once for the stripes to
        /// alternate.
        /// </summary>
        private string RowColor()
        {
            _oddRow = !_oddRow;
            if (_oddRow)
            {
                return "white";
            }

            return "whitesmoke";
        }

        /// <summary>
        /// The parent form must be a FormFormularyOrg or the cast throws, and its VisitNoteBase is
        /// dereferenced below, so it must not be null. All organization text is HTML-encoded
        /// through HtmlWriter before it is appended.
        /// </summary>
        public string GetHTML()
        {
            ObjectContext oc = this.parentForm.ObjectContext;

            FormFormularyOrg form = (FormFormularyOrg)this.parentForm;
            Client.Interfaces.IVisitNoteBase visitNote = form.VisitNoteBase;
            FormularyOrg org = form.FormularyOrg;

            HtmlWriter w = new HtmlWriter();
            StringBuilder text = new StringBuilder("");

            text.Append("<table width='100%'>");
            text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='2'>");
            text.Append("<td style='text-align:center' nowrap colspan='4'><div class='caption'>Formulary " + w.HTMLEncode(org.Name) + "</div></td>");
            text.Append("</tr>");
            // Each status row appears only when that status is set, so the row count varies.
            // Shading alternates over the rows actually written.
            if (org.UnlistedBrandFormularyStatus != null)
            {
                text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td>Unlisted Brand Formulary Status</td><td nowrap>" + w.HTMLEncode(org.UnlistedBrandFormularyStatus.Name) + "&nbsp;</td></tr>");
            }
            if (org.UnlistedGenericFormularyStatus != null)
            {
                text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td>Unlisted Brand Generic Status</td><td nowrap>" + w.HTMLEncode(org.UnlistedGenericFormularyStatus.Name) + "&nbsp;</td></tr>");
            }
            if (org.UnlistedBrandOTCFormularyStatus != null)
            {
                text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td>Unlisted Brand OTC Formulary Status</td><td nowrap>" + w.HTMLEncode(org.UnlistedBrandOTCFormularyStatus.Name) + "&nbsp;</td></tr>");
            }
            if (org.UnlistedGenericOTCFormularyStatus != null)
            {
                text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td>Unlisted Generic OTC Formulary Status</td><td nowrap>" + w.HTMLEncode(org.UnlistedGenericOTCFormularyStatus.Name) + "&nbsp;</td></tr>");
            }
            if (org.UnlistedSuppliesFormularyStatus != null)
            {
                text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td>Unlisted Supplies Formulary Status</td><td nowrap>" + w.HTMLEncode(org.UnlistedSuppliesFormularyStatus.Name) + "&nbsp;</td></tr>");
            }
            if (org.RelativeCostLimitFormularyStatus != null)
            {
                text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td>Relative Cost Limit</td><td nowrap>" + w.HTMLEncode(org.RelativeCostLimitFormularyStatus.Name) + "&nbsp;</td></tr>");
            }
            // A null Notes skips the row, but an empty string still writes a row with a blank
            // value.
            if (org.Notes != null)
            {
                text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'><td>Notes</td><td nowrap>" + w.HTMLEncode(org.Notes) + "&nbsp;</td></tr>");
            }
            text.Append("</table>");

            // The copay section needs a primary insurance that points to a copay organization;
            // otherwise only the organization table is returned.
            if (visitNote.ViewPrimaryInsurance != null && visitNote.ViewPrimaryInsurance.FormularyCopayOrgUid != Guid.Empty)
            {
                // Copay Summary

                FormularyCopaySummaryFactory copayFact = new FormularyCopaySummaryFactory(oc);
                // Loads every copay summary for that copay organization, across all effective
                // dates; the date filtering happens below.
                IEntityObjectList<FormularyCopaySummary> copaySummaries = copayFact.Find("FormularyCopayOrgUid = {0}", visitNote.ViewPrimaryInsurance.FormularyCopayOrgUid);

                // Sorting happens before the date filter, so the displayed rows keep the
                // comparer's order within the chosen date.
                copaySummaries.Sort(new CopaySummaryComparer()); //PharmacyType, PreferredSort, ProductType

                // Picks the latest ListEffectiveDate strictly before now. If the summaries carry
                // dates from two past years and one next month, the more recent past date wins and
                // the future one is ignored.
                DateTime closestEffDate = DateTime.MinValue;
                foreach (FormularyCopaySummary copaySummary in copaySummaries)
                {
                    if (closestEffDate < copaySummary.ListEffectiveDate && copaySummary.ListEffectiveDate < DateTime.Now)
                    {
                        closestEffDate = copaySummary.ListEffectiveDate;
                    }
                }
                // When every list is future-dated, or there are no summaries, closestEffDate stays
                // MinValue and no copay table is written.
                if (closestEffDate != DateTime.MinValue)
                {
                    text.Append("<br/><br/><br/>");
                    text.Append("<table width='100%'>");
                    // Resets shading so the copay table's caption row starts on white whatever the
                    // first table ended on.
                    this._oddRow = false;

                    text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:bottom' rowspan='3'>");
                    text.Append("<td style='text-align:center' nowrap colspan='4'><div class='caption'>Copay Summary Information</div></td>");
                    text.Append("</tr>");

                    text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:top'>");
                    text.Append("<th style='text-align:left' nowrap>Pharmacy Type</th>");
                    text.Append("<th style='text-align:left' nowrap>Formulary Status</th>");
                    text.Append("<th style='text-align:left' nowrap>Product Type</th>");
                    text.Append("<th style='text-align:left' nowrap>Copay</th>");
                    text.Append("</tr>");

                    foreach (FormularyCopaySummary copaySummary in copaySummaries)
                    {
                        // Several summaries can share the chosen date; each one becomes its own
                        // row, and summaries with any other date are skipped.
                        if (copaySummary.ListEffectiveDate == closestEffDate)
                        {
                            text.Append("<tr class='small' bgcolor='" + this.RowColor() + "' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);' style='vertical-align:top'>");
                            // Pharmacy codes map to labels. Any other code appends no cell, so
                            // that row has one cell fewer than the header.
                            switch (copaySummary.PharmacyType)
                            {
                                case "A":
                                    text.Append("<td nowrap>Any</td>");
                                    break;
                                case "R":
                                    text.Append("<td nowrap>Retail</td>");
                                    break;
                                case "M":
                                    text.Append("<td nowrap>Mail Order</td>");
                                    break;
                                case "S":
                                    text.Append("<td nowrap>Specialty</td>");
                                    break;
                                case "L":
                                    text.Append("<td nowrap>Long Term</td>");
                                    break;
                            }
                            // A summary without a product formulary status gets a blank cell,
                            // which keeps the columns aligned.
                            if (copaySummary.FormularyProdFormuStat != null)
                            {
                                text.Append("<td nowrap>" + w.HTMLEncode(copaySummary.FormularyProdFormuStat.Name) + "</td>");
                            }
                            else
                            {
                                text.Append("<td nowrap>&nbsp;</td>");
                            }

                            // "A" and any unlisted product code both display as "Any".
                            switch (copaySummary.ProductType)
                            {
                                case "0":
                                    text.Append("<td nowrap>Not Specified</td>");
                                    break;
                                case "1":
                                    text.Append("<td nowrap>Single Source Brand</td>");
                                    break;
                                case "2":
                                    text.Append("<td nowrap>Brand</td>");
                                    break;
                                case "3":
                                    text.Append("<td nowrap>Generic</td>");
                                    break;
                                case "4":
                                    text.Append("<td nowrap>OTC</td>");
                                    break;
                                case "5":
                                    text.Append("<td nowrap>Compound</td>");
                                    break;
                                case "6":
                                    text.Append("<td nowrap>Supply</td>");
                                    break;
                                case "7":
                                    text.Append("<td nowrap>Multi Source Brand</td>");
                                    break;
                                case "A":
                                    text.Append("<td nowrap>Any</td>");
                                    break;
                                default:
                                    text.Append("<td nowrap>Any</td>");
                                    break;
                            }

                            string copayText;
                            // A flat amount is shown unless FirstCopayTerm is "P". Flat "10" with
                            // no term gives "$10"; flat "10" with term "P" falls through to the
                            // tier or percentage text.
                            if (!string.IsNullOrEmpty(copaySummary.FlatCopayAmount) && (string.IsNullOrEmpty(copaySummary.FirstCopayTerm) || copaySummary.FirstCopayTerm != "P"))
                            {
                                copayText = "$" + copaySummary.FlatCopayAmount;
                            }
                            else if (!string.IsNullOrEmpty(copaySummary.CopayTier))
                            {
                                // A tier takes precedence over a percentage: tier "2" gives "Tier
                                // 2".
                                copayText = "Tier " + copaySummary.CopayTier;
                            }
                            else
                            {
                                // The rate is read as a fraction and scaled, and Convert.ToInt32
                                // rounds to the nearest whole number (ties go to even). A rate of
                                // 0.25 gives 25 and the text "25%".
                                int perc = Convert.ToInt32(Convert.ToDouble(copaySummary.PercentCopayRate) * 100.0);
                                copayText = perc + "%";
                                // Adds whichever limits are present, giving for example "25%
                                // (Min:$5 Max:$50)", "25% (Min:$5)" or "25% (Max:$50)".
                                if (!string.IsNullOrEmpty(copaySummary.MinimumCopay) && !string.IsNullOrEmpty(copaySummary.MaximumCopay))
                                {
                                    copayText += " (Min:$" + copaySummary.MinimumCopay + " Max:$" + copaySummary.MaximumCopay + ")";
                                }
                                else if (!string.IsNullOrEmpty(copaySummary.MinimumCopay))
                                {
                                    copayText += " (Min:$" + copaySummary.MinimumCopay + ")";
                                }
                                else if (!string.IsNullOrEmpty(copaySummary.MaximumCopay))
                                {
                                    copayText += " (Max:$" + copaySummary.MaximumCopay + ")";
                                }
                            }

                            // Days supply is appended to whichever form was chosen, so "$10"
                            // becomes "$10, 30 Days Supply".
                            if (!string.IsNullOrEmpty(copaySummary.DaysSupplyPerCopay))
                            {
                                copayText += ", " + copaySummary.DaysSupplyPerCopay + " Days Supply";
                            }

                            if (!string.IsNullOrEmpty(copayText))
                            {
                                // The whole composed copay text, including the "$" and "%" signs,
                                // is HTML-encoded as one string.
                                text.Append("<td nowrap>" + w.HTMLEncode(copayText) + "</td>");
                            }
                            else
                            {
                                text.Append("<td nowrap>&nbsp;</td>");
                            }

                            text.Append("</tr>");
                        }
                    }

                    text.Append("</table>");
                }
            }

            return text.ToString();
        }
    }

    /// <summary>
    /// Orders copay summaries for display: first by pharmacy type rank, then by the preferred sort
    /// of their formulary status, then by product type code.
    /// </summary>
    public class CopaySummaryComparer : IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Both arguments must be FormularyCopaySummary instances; the "as" casts give null for
        /// anything else, and the first property access would then throw.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            FormularyCopaySummary cs_x = x as FormularyCopaySummary;
            FormularyCopaySummary cs_y = y as FormularyCopaySummary;

            // Pharmacy codes are ranked A=0, R=1, M=2, S=3, P=4. Any code not listed, such as "L",
            // also ranks 0, so "L" against "A" compares equal at this step and returns 0 without
            // looking at the later keys.
            if (cs_x.PharmacyType != cs_y.PharmacyType)
            {
                int x_pharm = 0;
                switch (cs_x.PharmacyType)
                {
                    case "A":
                        x_pharm = 0;
                        break;
                    case "R":
                        x_pharm = 1;
                        break;
                    case "M":
                        x_pharm = 2;
                        break;
                    case "S":
                        x_pharm = 3;
                        break;
                    case "P":
                        x_pharm = 4;
                        break;
                }

                int y_pharm = 0;
                switch (cs_y.PharmacyType)
                {
                    case "A":
                        y_pharm = 0;
                        break;
                    case "R":
                        y_pharm = 1;
                        break;
                    case "M":
                        y_pharm = 2;
                        break;
                    case "S":
                        y_pharm = 3;
                        break;
                    case "P":
                        y_pharm = 4;
                        break;
                }

                // Returns the rank comparison alone, so the status and product-type keys only
                // break ties between equal pharmacy codes.
                return x_pharm.CompareTo(y_pharm);
            }

            // A missing FormularyProdFormuStat sorts after one that is set; when both are missing
            // the order falls to the product type.
            if (cs_x.FormularyProdFormuStat == null || cs_y.FormularyProdFormuStat == null)
            {
                if ((cs_x.FormularyProdFormuStat == null) != (cs_y.FormularyProdFormuStat == null))
                {
                    return cs_x.FormularyProdFormuStat == null ? 1 : -1;
                }
            }
            else if (cs_x.FormularyProdFormuStat.PreferredSort != cs_y.FormularyProdFormuStat.PreferredSort)
            {
                // Lower PreferredSort values come first; equal values fall through to the
                // product-type comparison.
                return cs_x.FormularyProdFormuStat.PreferredSort.CompareTo(cs_y.FormularyProdFormuStat.PreferredSort);
            }

            // Culture-sensitive string comparison (String.CompareTo), so "A" sorts after the digit codes.
            return cs_x.ProductType.CompareTo(cs_y.ProductType);
        }

        #endregion
    }
}
