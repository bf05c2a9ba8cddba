using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A patient's pharmacy benefit eligibility (Surescripts 270/271) with the formulary lists its coverage names.
    /// </summary>
    public class PatienteRxEligibility : EntityObject
    {
        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The coverage of the eligibility response, as XML.
        /// </summary>
        public string CoverageXML
        {
            get { return GetColumnValue<string>("CoverageXML"); }
        }

        /// <summary>
        /// When the eligibility was last downloaded.
        /// </summary>
        public DateTime LastDownloadedDateTime
        {
            get { return GetColumnValue<DateTime>("LastDownloadedDateTime"); }
        }

        /// <summary>
        /// When the eligibility was last downloaded; null when never.
        /// </summary>
        public DateTime? LastDownloadedDateTimeNull
        {
            get { return GetColumnValue<DateTime?>("LastDownloadedDateTime"); }
        }

        /// <summary>
        /// The interchange control number of the response.
        /// </summary>
        public string InterchangeControlNumber
        {
            get { return GetColumnValue<string>("InterchangeControlNumber"); }
        }

        /// <summary>
        /// The date eligibility begins.
        /// </summary>
        public DateTime? EligibilityDate
        {
            get { return GetColumnValue<DateTime?>("EligibilityDate"); }
        }

        /// <summary>
        /// The date eligibility ends.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return GetColumnValue<DateTime?>("ExpirationDate"); }
        }

        /// <summary>
        /// The formulary list id the coverage names.
        /// </summary>
        public string FormularyID
        {
            get { return GetColumnValue<string>("FormularyID"); }
        }

        /// <summary>
        /// The alternatives list id the coverage names.
        /// </summary>
        public string AlternativesID
        {
            get { return GetColumnValue<string>("AlternativesID"); }
        }

        /// <summary>
        /// The copay list id the coverage names.
        /// </summary>
        public string CopayID
        {
            get { return GetColumnValue<string>("CopayID"); }
        }

        /// <summary>
        /// The coverage list id the coverage names.
        /// </summary>
        public string CoverageID
        {
            get { return GetColumnValue<string>("CoverageID"); }
        }

        /// <summary>
        /// The downloaded formulary list; Guid.Empty until it is downloaded.
        /// </summary>
        public Guid FormularyOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyOrgUid"); }
        }

        /// <summary>
        /// The downloaded alternatives list; Guid.Empty until it is downloaded.
        /// </summary>
        public Guid FormularyAlternativesOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyAlternativesOrgUid"); }
        }

        /// <summary>
        /// The downloaded copay list; Guid.Empty until it is downloaded.
        /// </summary>
        public Guid FormularyCopayOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyCopayOrgUid"); }
        }

        /// <summary>
        /// The downloaded coverage list; Guid.Empty until it is downloaded.
        /// </summary>
        public Guid FormularyCoverageOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyCoverageOrgUid"); }
        }

        /// <summary>
        /// The downloaded formulary list.
        /// </summary>
        public FormularyOrg FormularyOrg
        {
            get { return GetRelatedObject<FormularyOrg>("FormularyOrgUid"); }
        }

        /// <summary>
        /// The downloaded alternatives list.
        /// </summary>
        public FormularyOrg FormularyAlternativesOrg
        {
            get { return GetRelatedObject<FormularyOrg>("FormularyAlternativesOrgUid"); }
        }

        /// <summary>
        /// The downloaded copay list.
        /// </summary>
        public FormularyOrg FormularyCopayOrg
        {
            get { return GetRelatedObject<FormularyOrg>("FormularyCopayOrgUid"); }
        }

        /// <summary>
        /// The downloaded coverage list.
        /// </summary>
        public FormularyOrg FormularyCoverageOrg
        {
            get { return GetRelatedObject<FormularyOrg>("FormularyCoverageOrgUid"); }
        }

        /// <summary>
        /// When the row was last changed.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get { return GetColumnValue<DateTime>("LastModifiedDate"); }
        }
    }
}
