using System;
using cyviRix.Prm.BusinessObject.NonEntityObjects.NCPDP.Script;
using cyviRix.Prm.Client.UI.Report;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject.WebSvcParse
{
    /// <summary>
    /// One dispensed or prescribed medication of a patient's medication history as the
    /// Surescripts history response gives it.
    /// </summary>
    public class eRxMedicationHxItem
    {
        /// <summary>The drug as written.</summary>
        public string DrugDescription { get; set; }

        /// <summary>The product's NDC.</summary>
        public string NDC { get; set; }

        /// <summary>The quantity dispensed.</summary>
        public string Quantity { get; set; }

        /// <summary>The NCPDP code of the quantity's unit.</summary>
        public string QuantityUnitOfMeasureCode { get; set; }

        /// <summary>Days the fill lasts.</summary>
        public int DaysSupply { get; set; }

        /// <summary>The directions.</summary>
        public string Directions { get; set; }

        /// <summary>When it was written.</summary>
        public DateTime? WrittenDate { get; set; }

        /// <summary>When it was last filled.</summary>
        public DateTime? LastFillDate { get; set; }

        /// <summary>The prescriber.</summary>
        public string Prescriber { get; set; }

        /// <summary>The pharmacy that filled it.</summary>
        public string Pharmacy { get; set; }

        /// <summary>Who reported it (pharmacy benefit manager or pharmacy).</summary>
        public string Source { get; set; }

        /// <summary>
        /// The entry as an HTML table, with the supply left on <paramref name="visitDate"/>
        /// (days of supply after the last fill).
        /// </summary>
        public string HxSurescriptsViewHtml(DateTime visitDate, ObjectContext objectContext)
        {
            string supply = string.Empty;
            if (LastFillDate.HasValue && DaysSupply > 0)
            {
                int left = DaysSupply - (int)(visitDate.Date - LastFillDate.Value.Date).TotalDays;
                supply = left > 0 ? left + " days left on " + visitDate.ToShortDateString() : "Ran out " + LastFillDate.Value.AddDays(DaysSupply).ToShortDateString();
            }
            string unit = RxMessageCodes.NCPDP_QuantityUnitOfMeasure_Terminology(QuantityUnitOfMeasureCode);
            return new HtmlWriter().DetailTable("Drug", DrugDescription, "NDC", NDC, "Quantity", (Quantity + " " + unit).Trim(),
                "Days Supply", DaysSupply, "Directions", Directions, "Written", WrittenDate, "Last Fill", LastFillDate,
                "Supply", supply, "Prescriber", Prescriber, "Pharmacy", Pharmacy, "Source", Source);
        }
    }
}
