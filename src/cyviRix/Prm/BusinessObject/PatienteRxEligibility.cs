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
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The coverage of the eligibility response, as XML.
        /// </summary>
        public string CoverageXML
        {
            get { return GetColumnValue<string>("CoverageXML"); }
            set { SetColumnValue("CoverageXML", value); }
        }

        /// <summary>
        /// When the eligibility was last downloaded.
        /// </summary>
        public DateTime LastDownloadedDateTime
        {
            get { return GetColumnValue<DateTime>("LastDownloadedDateTime"); }
            set { SetColumnValue("LastDownloadedDateTime", value); }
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
            set { SetColumnValue("InterchangeControlNumber", value); }
        }

        /// <summary>
        /// The date eligibility begins.
        /// </summary>
        public DateTime? EligibilityDate
        {
            get { return GetColumnValue<DateTime?>("EligibilityDate"); }
            set { SetColumnValue("EligibilityDate", value); }
        }

        /// <summary>
        /// The date eligibility ends.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return GetColumnValue<DateTime?>("ExpirationDate"); }
            set { SetColumnValue("ExpirationDate", value); }
        }

        /// <summary>
        /// The formulary list id the coverage names.
        /// </summary>
        public string FormularyID
        {
            get { return GetColumnValue<string>("FormularyID"); }
            set { SetColumnValue("FormularyID", value); }
        }

        /// <summary>
        /// The alternatives list id the coverage names.
        /// </summary>
        public string AlternativesID
        {
            get { return GetColumnValue<string>("AlternativesID"); }
            set { SetColumnValue("AlternativesID", value); }
        }

        /// <summary>
        /// The copay list id the coverage names.
        /// </summary>
        public string CopayID
        {
            get { return GetColumnValue<string>("CopayID"); }
            set { SetColumnValue("CopayID", value); }
        }

        /// <summary>
        /// The coverage list id the coverage names.
        /// </summary>
        public string CoverageID
        {
            get { return GetColumnValue<string>("CoverageID"); }
            set { SetColumnValue("CoverageID", value); }
        }

        /// <summary>
        /// The downloaded formulary list; Guid.Empty until it is downloaded.
        /// </summary>
        public Guid FormularyOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyOrgUid"); }
            set { SetColumnValue("FormularyOrgUid", value); }
        }

        /// <summary>
        /// The downloaded alternatives list; Guid.Empty until it is downloaded.
        /// </summary>
        public Guid FormularyAlternativesOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyAlternativesOrgUid"); }
            set { SetColumnValue("FormularyAlternativesOrgUid", value); }
        }

        /// <summary>
        /// The downloaded copay list; Guid.Empty until it is downloaded.
        /// </summary>
        public Guid FormularyCopayOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyCopayOrgUid"); }
            set { SetColumnValue("FormularyCopayOrgUid", value); }
        }

        /// <summary>
        /// The downloaded coverage list; Guid.Empty until it is downloaded.
        /// </summary>
        public Guid FormularyCoverageOrgUid
        {
            get { return GetColumnValue<Guid>("FormularyCoverageOrgUid"); }
            set { SetColumnValue("FormularyCoverageOrgUid", value); }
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
            set { SetColumnValue("LastModifiedDate", value); }
        }
    }
}
