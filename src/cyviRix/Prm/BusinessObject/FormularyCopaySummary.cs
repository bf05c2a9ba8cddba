using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// One copay rule of a payer's copay list.
    /// </summary>
    public class FormularyCopaySummary : EntityObject
    {
        /// <summary>
        /// The copay list.
        /// </summary>
        public Guid FormularyCopayOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyCopayOrgUid"); }
        }

        /// <summary>
        /// The date the list takes effect.
        /// </summary>
        public DateTime ListEffectiveDate
        {
            get { return GetColumnValue<DateTime>("ListEffectiveDate"); }
        }

        /// <summary>
        /// Pharmacy type: A any, R retail, M mail order, S specialty, L long-term care.
        /// </summary>
        public string PharmacyType
        {
            get { return GetColumnValue<string>("PharmacyType"); }
        }

        /// <summary>
        /// The formulary status the rule is for.
        /// </summary>
        public Guid FormularyProdFormuStatUid
        {
            get { return GetColumnValue<Guid>("FormularyProdFormuStatUid"); }
        }

        /// <summary>
        /// The formulary status the rule is for.
        /// </summary>
        public ListFormularyStatus FormularyProdFormuStat
        {
            get { return GetRelatedObject<ListFormularyStatus>("FormularyProdFormuStatUid"); }
        }

        /// <summary>
        /// Product type code ("0"-"7", "A").
        /// </summary>
        public string ProductType
        {
            get { return GetColumnValue<string>("ProductType"); }
        }

        /// <summary>
        /// The flat copay amount.
        /// </summary>
        public string FlatCopayAmount
        {
            get { return GetColumnValue<string>("FlatCopayAmount"); }
        }

        /// <summary>
        /// Which term comes first ("P" percent, "F" flat).
        /// </summary>
        public string FirstCopayTerm
        {
            get { return GetColumnValue<string>("FirstCopayTerm"); }
        }

        /// <summary>
        /// The copay tier.
        /// </summary>
        public string CopayTier
        {
            get { return GetColumnValue<string>("CopayTier"); }
        }

        /// <summary>
        /// The percent copay as a fraction.
        /// </summary>
        public string PercentCopayRate
        {
            get { return GetColumnValue<string>("PercentCopayRate"); }
        }

        /// <summary>
        /// The minimum copay.
        /// </summary>
        public string MinimumCopay
        {
            get { return GetColumnValue<string>("MinimumCopay"); }
        }

        /// <summary>
        /// The maximum copay.
        /// </summary>
        public string MaximumCopay
        {
            get { return GetColumnValue<string>("MaximumCopay"); }
        }

        /// <summary>
        /// Days of supply per copay.
        /// </summary>
        public string DaysSupplyPerCopay
        {
            get { return GetColumnValue<string>("DaysSupplyPerCopay"); }
        }
    }
}
