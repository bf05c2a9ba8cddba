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
        }

        /// <summary>
        /// The drug's name.
        /// </summary>
        public string DrugName
        {
            get { return GetColumnValue<string>("DrugName"); }
        }

        /// <summary>
        /// Where a history medication was reported from.
        /// </summary>
        public string HxSource
        {
            get { return GetColumnValue<string>("HxSource"); }
        }

        /// <summary>
        /// Notes on that source.
        /// </summary>
        public string HxSourceNotes
        {
            get { return GetColumnValue<string>("HxSourceNotes"); }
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
        }

        /// <summary>
        /// The route code.
        /// </summary>
        public string Route
        {
            get { return GetColumnValue<string>("Route"); }
        }

        /// <summary>
        /// Refills allowed.
        /// </summary>
        public int RefillQuantity
        {
            get { return GetColumnValue<int>("RefillQuantity"); }
        }

        /// <summary>
        /// When it was written.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return GetColumnValue<DateTime>("CreatedDateTime"); }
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
        }

        /// <summary>
        /// True when a sample was given.
        /// </summary>
        public bool IsSampleGiven
        {
            get { return GetColumnValue<bool>("IsSampleGiven"); }
        }

        /// <summary>
        /// The full text of the directions.
        /// </summary>
        public string FullTextSIG
        {
            get { return GetColumnValue<string>("FullTextSIG"); }
        }

        /// <summary>
        /// Why a drug interaction alert was overridden.
        /// </summary>
        public string ReasonForOverrideScreening
        {
            get { return GetColumnValue<string>("ReasonForOverrideScreening"); }
        }

        /// <summary>
        /// Where an immunization was given.
        /// </summary>
        public Guid MedicationSiteUid
        {
            get { return GetColumnValue<Guid>("MedicationSiteUid"); }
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
        }

        /// <summary>
        /// The vaccine manufacturer.
        /// </summary>
        public Guid MedicationMfrUid
        {
            get { return GetColumnValue<Guid>("MedicationMfrUid"); }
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
        }

        /// <summary>
        /// Initials of who gave it.
        /// </summary>
        public string Initials
        {
            get { return GetColumnValue<string>("Initials"); }
        }

        /// <summary>
        /// Edition date of the vaccine information statement.
        /// </summary>
        public DateTime? VISDate
        {
            get { return GetColumnValue<DateTime?>("VISDate"); }
        }

        /// <summary>
        /// When the statement was given.
        /// </summary>
        public DateTime? VISDateGiven
        {
            get { return GetColumnValue<DateTime?>("VISDateGiven"); }
        }

        /// <summary>
        /// When it was given.
        /// </summary>
        public DateTime? AdministeredDateTime
        {
            get { return GetColumnValue<DateTime?>("AdministeredDateTime"); }
        }

        /// <summary>
        /// True once it was given.
        /// </summary>
        public bool IsAdministered
        {
            get { return GetColumnValue<bool>("IsAdministered"); }
        }

        /// <summary>
        /// How the consent was discussed.
        /// </summary>
        public string ConsentHowDiscussed
        {
            get { return GetColumnValue<string>("ConsentHowDiscussed"); }
        }

        /// <summary>
        /// The symptom discussed for the consent.
        /// </summary>
        public string ConsentSymptom
        {
            get { return GetColumnValue<string>("ConsentSymptom"); }
        }

        /// <summary>
        /// The RxNorm code.
        /// </summary>
        public string RXNORMCode
        {
            get { return GetColumnValue<string>("RXNORMCode"); }
        }

        /// <summary>
        /// The NDC.
        /// </summary>
        public string NDC
        {
            get { return GetColumnValue<string>("NDC"); }
        }

        /// <summary>
        /// The pharmacy.
        /// </summary>
        public Guid PharmacyUid
        {
            get { return GetColumnValue<Guid>("PharmacyUid"); }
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
        }

        /// <summary>
        /// Why it was discontinued; Guid.Empty when not.
        /// </summary>
        public Guid DiscontinueReasonUid
        {
            get { return GetColumnValue<Guid>("DiscontinueReasonUid"); }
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
