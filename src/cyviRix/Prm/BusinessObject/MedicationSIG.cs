using System;
using cyviRix.Prm.BusinessObject.NonEntityObjects;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A prescription (SIG): the drug, its directions and its dispensing, administration and consent details.
    /// </summary>
    public class MedicationSIG : EntityObject
    {
        /// <summary>
        /// The drug as prescribed.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The drug's name.
        /// </summary>
        public string DrugName
        {
            get { return GetColumnValue<string>("DrugName"); }
            set { SetColumnValue("DrugName", value); }
        }

        /// <summary>
        /// Where a history medication was reported from.
        /// </summary>
        public string HxSource
        {
            get { return GetColumnValue<string>("HxSource"); }
            set { SetColumnValue("HxSource", value); }
        }

        /// <summary>
        /// Notes on that source.
        /// </summary>
        public string HxSourceNotes
        {
            get { return GetColumnValue<string>("HxSourceNotes"); }
            set { SetColumnValue("HxSourceNotes", value); }
        }

        /// <summary>
        /// The prescriber (column Provider holds its uid).
        /// </summary>
        public Provider Provider
        {
            get { return GetRelatedObject<Provider>("Provider"); }
        }

        /// <summary>
        /// The First Databank class of the drug.
        /// </summary>
        public int FDB_CLASSID
        {
            get { return GetColumnValue<int>("FDB_CLASSID"); }
            set { SetColumnValue("FDB_CLASSID", value); }
        }

        /// <summary>
        /// The route code.
        /// </summary>
        public string Route
        {
            get { return GetColumnValue<string>("Route"); }
            set { SetColumnValue("Route", value); }
        }

        /// <summary>
        /// Refills allowed.
        /// </summary>
        public int RefillQuantity
        {
            get { return GetColumnValue<int>("RefillQuantity"); }
            set { SetColumnValue("RefillQuantity", value); }
        }

        /// <summary>
        /// When it was written.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
            set { SetColumnValue("CreatedDateTime", value); }
        }

        /// <summary>
        /// When it was written; null when not known.
        /// </summary>
        public DateTime? CreatedDateTimeNull
        {
            get { return GetColumnValue<DateTime?>("CreatedDateTime"); }
        }

        /// <summary>
        /// True when it is dispensed as written.
        /// </summary>
        public bool DispenseAsWritten
        {
            get { return GetColumnValue<bool>("DispenseAsWritten"); }
            set { SetColumnValue("DispenseAsWritten", value); }
        }

        /// <summary>
        /// True when a sample was given.
        /// </summary>
        public bool IsSampleGiven
        {
            get { return GetColumnValue<bool>("IsSampleGiven"); }
            set { SetColumnValue("IsSampleGiven", value); }
        }

        /// <summary>
        /// The full text of the directions.
        /// </summary>
        public string FullTextSIG
        {
            get { return GetColumnValue<string>("FullTextSIG"); }
            set { SetColumnValue("FullTextSIG", value); }
        }

        /// <summary>
        /// Why a drug interaction alert was overridden.
        /// </summary>
        public string ReasonForOverrideScreening
        {
            get { return GetColumnValue<string>("ReasonForOverrideScreening"); }
            set { SetColumnValue("ReasonForOverrideScreening", value); }
        }

        /// <summary>
        /// Where an immunization was given.
        /// </summary>
        public Guid MedicationSiteUid
        {
            get { return GetColumnValue<Guid>("MedicationSiteUid"); }
            set { SetColumnValue("MedicationSiteUid", value); }
        }

        /// <summary>
        /// Where an immunization was given.
        /// </summary>
        public MedicationSite MedicationSite
        {
            get { return GetRelatedObject<MedicationSite>("MedicationSiteUid"); }
        }

        /// <summary>
        /// The vaccine lot.
        /// </summary>
        public string LotNumber
        {
            get { return GetColumnValue<string>("LotNumber"); }
            set { SetColumnValue("LotNumber", value); }
        }

        /// <summary>
        /// The vaccine manufacturer.
        /// </summary>
        public Guid MedicationMfrUid
        {
            get { return GetColumnValue<Guid>("MedicationMfrUid"); }
            set { SetColumnValue("MedicationMfrUid", value); }
        }

        /// <summary>
        /// The vaccine manufacturer.
        /// </summary>
        public MedicationMfr MedicationMfr
        {
            get { return GetRelatedObject<MedicationMfr>("MedicationMfrUid"); }
        }

        /// <summary>
        /// The vaccine funding source.
        /// </summary>
        public Guid MedicationFundingSourceUid
        {
            get { return GetColumnValue<Guid>("MedicationFundingSourceUid"); }
            set { SetColumnValue("MedicationFundingSourceUid", value); }
        }

        /// <summary>
        /// The vaccine funding source.
        /// </summary>
        public MedicationFundingSource MedicationFundingSource
        {
            get { return GetRelatedObject<MedicationFundingSource>("MedicationFundingSourceUid"); }
        }

        /// <summary>
        /// When the vaccine lot expires.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return GetColumnValue<DateTime?>("ExpirationDate"); }
            set { SetColumnValue("ExpirationDate", value); }
        }

        /// <summary>
        /// Initials of who gave it.
        /// </summary>
        public string Initials
        {
            get { return GetColumnValue<string>("Initials"); }
            set { SetColumnValue("Initials", value); }
        }

        /// <summary>
        /// Edition date of the vaccine information statement.
        /// </summary>
        public DateTime? VISDate
        {
            get { return GetColumnValue<DateTime?>("VISDate"); }
            set { SetColumnValue("VISDate", value); }
        }

        /// <summary>
        /// When the statement was given.
        /// </summary>
        public DateTime? VISDateGiven
        {
            get { return GetColumnValue<DateTime?>("VISDateGiven"); }
            set { SetColumnValue("VISDateGiven", value); }
        }

        /// <summary>
        /// When it was given.
        /// </summary>
        public DateTime? AdministeredDateTime
        {
            get { return GetColumnValue<DateTime?>("AdministeredDateTime"); }
            set { SetColumnValue("AdministeredDateTime", value); }
        }

        /// <summary>
        /// True once it was given.
        /// </summary>
        public bool IsAdministered
        {
            get { return GetColumnValue<bool>("IsAdministered"); }
            set { SetColumnValue("IsAdministered", value); }
        }

        /// <summary>
        /// How the consent was discussed.
        /// </summary>
        public string ConsentHowDiscussed
        {
            get { return GetColumnValue<string>("ConsentHowDiscussed"); }
            set { SetColumnValue("ConsentHowDiscussed", value); }
        }

        /// <summary>
        /// The symptom discussed for the consent.
        /// </summary>
        public string ConsentSymptom
        {
            get { return GetColumnValue<string>("ConsentSymptom"); }
            set { SetColumnValue("ConsentSymptom", value); }
        }

        /// <summary>
        /// The RxNorm code.
        /// </summary>
        public string RXNORMCode
        {
            get { return GetColumnValue<string>("RXNORMCode"); }
            set { SetColumnValue("RXNORMCode", value); }
        }

        /// <summary>
        /// The NDC.
        /// </summary>
        public string NDC
        {
            get { return GetColumnValue<string>("NDC"); }
            set { SetColumnValue("NDC", value); }
        }

        /// <summary>
        /// The pharmacy.
        /// </summary>
        public Guid PharmacyUid
        {
            get { return GetColumnValue<Guid>("PharmacyUid"); }
            set { SetColumnValue("PharmacyUid", value); }
        }

        /// <summary>
        /// The pharmacy.
        /// </summary>
        public Pharmacy Pharmacy
        {
            get { return GetRelatedObject<Pharmacy>("PharmacyUid"); }
        }

        /// <summary>
        /// The authorization code of a refill request.
        /// </summary>
        public string AuthorCode
        {
            get { return GetColumnValue<string>("AuthorCode"); }
            set { SetColumnValue("AuthorCode", value); }
        }

        /// <summary>
        /// Why it was discontinued; Guid.Empty when not.
        /// </summary>
        public Guid DiscontinueReasonUid
        {
            get { return GetColumnValue<Guid>("DiscontinueReasonUid"); }
            set { SetColumnValue("DiscontinueReasonUid", value); }
        }

        /// <summary>
        /// Its dosing steps.
        /// </summary>
        public IEntityObjectList<SIGDetail> AllSIGDetail
        {
            get { return GetRelatedObjects<SIGDetail>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The diagnoses it is written for.
        /// </summary>
        public IEntityObjectList<RelMedicationDiagnosis> RelMedicationDiagnosisMedicationSIG
        {
            get { return GetRelatedObjects<RelMedicationDiagnosis>("MedicationSIGUid"); }
        }

        /// <summary>
        /// The problems it is written for.
        /// </summary>
        public IEntityObjectList<RelMedicationProblem> RelMedicationProblemMedicationSIG
        {
            get { return GetRelatedObjects<RelMedicationProblem>("MedicationSIGUid"); }
        }

        /// <summary>
        /// How the patient's consent was taken.
        /// </summary>
        public MedicationConsentInfo MedicationConsentInfo
        {
            get { return new MedicationConsentInfo(ConsentHowDiscussed, ConsentSymptom); }
        }

        /// <summary>
        /// Loads the unit, route and frequency lists the prescriptions' texts are built from into
        /// <paramref name="objectContext"/>.
        /// </summary>
        public static void SetMedicationSIGCache(ObjectContext objectContext)
        {
            new ListMedicationUnitFactory(objectContext).FindAllObjects();
            new ListMedicationRouteFactory(objectContext).FindAllObjects();
            new ListMedicationFrequencyFactory(objectContext).FindAllObjects();
        }
    }
}
