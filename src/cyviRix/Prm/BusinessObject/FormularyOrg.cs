using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A payer's formulary, alternatives, copay or coverage list.
    /// </summary>
    public class FormularyOrg : EntityObject
    {
        /// <summary>
        /// The list's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
        }

        /// <summary>
        /// Notes of the list.
        /// </summary>
        public string Notes
        {
            get { return GetColumnValue<string>("Notes"); }
        }

        /// <summary>
        /// When the list was last downloaded.
        /// </summary>
        public DateTime LastDownloadedDate
        {
            get { return GetColumnValue<DateTime>("LastDownloadedDate"); }
        }

        /// <summary>
        /// The status of brand drugs the list does not name.
        /// </summary>
        public Guid UnlistedBrandFormularyStatusUid
        {
            get { return GetColumnValue<Guid>("UnlistedBrandFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of generic drugs the list does not name.
        /// </summary>
        public Guid UnlistedGenericFormularyStatusUid
        {
            get { return GetColumnValue<Guid>("UnlistedGenericFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of brand OTC drugs the list does not name.
        /// </summary>
        public Guid UnlistedBrandOTCFormularyStatusUid
        {
            get { return GetColumnValue<Guid>("UnlistedBrandOTCFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of generic OTC drugs the list does not name.
        /// </summary>
        public Guid UnlistedGenericOTCFormularyStatusUid
        {
            get { return GetColumnValue<Guid>("UnlistedGenericOTCFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of supplies the list does not name.
        /// </summary>
        public Guid UnlistedSuppliesFormularyStatusUid
        {
            get { return GetColumnValue<Guid>("UnlistedSuppliesFormularyStatusUid"); }
        }

        /// <summary>
        /// The relative cost limit.
        /// </summary>
        public Guid RelativeCostLimitFormularyStatusUid
        {
            get { return GetColumnValue<Guid>("RelativeCostLimitFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of brand drugs the list does not name.
        /// </summary>
        public ListFormularyStatus UnlistedBrandFormularyStatus
        {
            get { return GetRelatedObject<ListFormularyStatus>("UnlistedBrandFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of generic drugs the list does not name.
        /// </summary>
        public ListFormularyStatus UnlistedGenericFormularyStatus
        {
            get { return GetRelatedObject<ListFormularyStatus>("UnlistedGenericFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of brand OTC drugs the list does not name.
        /// </summary>
        public ListFormularyStatus UnlistedBrandOTCFormularyStatus
        {
            get { return GetRelatedObject<ListFormularyStatus>("UnlistedBrandOTCFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of generic OTC drugs the list does not name.
        /// </summary>
        public ListFormularyStatus UnlistedGenericOTCFormularyStatus
        {
            get { return GetRelatedObject<ListFormularyStatus>("UnlistedGenericOTCFormularyStatusUid"); }
        }

        /// <summary>
        /// The status of supplies the list does not name.
        /// </summary>
        public ListFormularyStatus UnlistedSuppliesFormularyStatus
        {
            get { return GetRelatedObject<ListFormularyStatus>("UnlistedSuppliesFormularyStatusUid"); }
        }

        /// <summary>
        /// The relative cost limit.
        /// </summary>
        public ListFormularyStatus RelativeCostLimitFormularyStatus
        {
            get { return GetRelatedObject<ListFormularyStatus>("RelativeCostLimitFormularyStatusUid"); }
        }
    }
}
