using System;
using System.Linq;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person in the role of patient (keyed by the person's uid).
    /// </summary>
    [EntityTable("Patient", PrimaryKey = "PersonUid")]
    public class Patient : EntityObject
    {
        /// <summary>
        /// The patient (the person's uid).
        /// </summary>
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PersonUid"); }
        }

        /// <summary>
        /// The patient's person.
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PersonUid"); }
        }

        /// <summary>
        /// The medical record number.
        /// </summary>
        public string MedicalRecordNumber
        {
            get { return GetColumnValue<string>("MedicalRecordNumber"); }
            set { SetColumnValue("MedicalRecordNumber", value); }
        }

        /// <summary>
        /// The primary insurance as the caption shows it; worked out again by
        /// <see cref="ResetCaptionPrimaryInsurance"/>.
        /// </summary>
        public string CaptionPrimaryInsurance
        {
            get { return GetColumnValue<string>("CaptionPrimaryInsurance"); }
            set { SetColumnValue("CaptionPrimaryInsurance", value); }
        }

        /// <summary>
        /// The patient as window captions show it: name, birth date, record number and primary insurance.
        /// </summary>
        public string Caption
        {
            get
            {
                Person person = Person;
                string caption = person == null ? "" : person.FullName;
                if (person != null && person.Birthdate.HasValue)
                {
                    caption += "  DOB: " + person.Birthdate.Value.ToShortDateString();
                }
                if (!string.IsNullOrEmpty(MedicalRecordNumber))
                {
                    caption += "  MRN: " + MedicalRecordNumber;
                }
                if (!string.IsNullOrEmpty(CaptionPrimaryInsurance))
                {
                    caption += "  " + CaptionPrimaryInsurance;
                }
                return caption;
            }
        }

        /// <summary>
        /// The patient's notes.
        /// </summary>
        public IEntityObjectList<PatientNote> PatientNotePatient
        {
            get { return GetRelatedObjects<PatientNote>("PatientUid"); }
        }

        /// <summary>
        /// The patient's pharmacies.
        /// </summary>
        public IEntityObjectList<PatientPharmacy> PatientPharmacyPatient
        {
            get { return GetRelatedObjects<PatientPharmacy>("PatientUid"); }
        }

        /// <summary>
        /// Sets the caption's primary insurance from the patient's primary insurance (its carrier).
        /// </summary>
        public void ResetCaptionPrimaryInsurance()
        {
            ViewPrimaryInsurance insurance = GetPrimaryInsurance(Guid.Empty);
            CaptionPrimaryInsurance = insurance == null ? null : insurance.InsuranceCarrierName;
        }

        /// <summary>
        /// Adds the pharmacy last in the patient's order; null when the patient has it already.
        /// </summary>
        public PatientPharmacy AddPharmacy(ListPharmacy pharmacy)
        {
            IEntityObjectList<PatientPharmacy> pharmacies = PatientPharmacyPatient;
            if (pharmacies.Any(p => p.PharmacyUid == pharmacy.PharmacyUid))
            {
                return null;
            }
            PatientPharmacy patientPharmacy = Context.CreateObject<PatientPharmacy>();
            patientPharmacy.PatientUid = PersonUid;
            patientPharmacy.PharmacyUid = pharmacy.PharmacyUid;
            patientPharmacy.DisplayOrder = pharmacies.Count == 0 ? 1 : pharmacies.Max(p => p.DisplayOrder) + 1;
            return patientPharmacy;
        }

        /// <summary>
        /// The patient's usual service site (Guid.Empty: none).
        /// </summary>
        public Guid ServiceSiteUid
        {
            get { return GetColumnValue<Guid>("ServiceSiteUid"); }
            set { SetColumnValue("ServiceSiteUid", value); }
        }

        /// <summary>
        /// The patient's usual service site.
        /// </summary>
        public ServiceSite ServiceSite
        {
            get { return GetRelatedObject<ServiceSite>("ServiceSiteUid"); }
        }

        /// <summary>
        /// The patient's appointments.
        /// </summary>
        public IEntityObjectList<Appointment> AppointmentPatient
        {
            get { return GetRelatedObjects<Appointment>("PatientUid"); }
        }

        /// <summary>
        /// The primary insurance of the patient's account <paramref name="accountUid"/>, or of the
        /// patient's first insured account when it is Guid.Empty; null when there is none.
        /// </summary>
        public ViewPrimaryInsurance GetPrimaryInsurance(Guid accountUid)
        {
            var fetch = new FetchSpecification<ViewPrimaryInsurance>();
            fetch.Qualifier = accountUid == Guid.Empty
                ? Qualifier.Format("PersonUid = {0}", PersonUid)
                : Qualifier.Format("PersonUid = {0} AND AccountUid = {1}", PersonUid, accountUid);
            return Context.GetObject<ViewPrimaryInsurance>(fetch);
        }

        /// <summary>
        /// Counts the service for the patient's health maintenance rules.
        /// </summary>
        public void AddPatientHMRuleDetail(VisitProcedure visitProcedure)
        {
            PatientHMRuleDetail detail = Context.CreateObject<PatientHMRuleDetail>();
            detail.PatientUid = PersonUid;
            detail.VisitProcedureUid = visitProcedure.VisitProcedureUid;
            detail.ProcedureUid = visitProcedure.ProcedureUid;
            detail.ServiceDate = visitProcedure.Visit.VisitDate;
        }

        /// <summary>
        /// No longer counts the service for the patient's health maintenance rules.
        /// </summary>
        public void RemovePatientHMRuleDetail(VisitProcedure visitProcedure)
        {
            foreach (PatientHMRuleDetail detail in GetRelatedObjects<PatientHMRuleDetail>("PatientUid").Find("VisitProcedureUid = {0}", visitProcedure.VisitProcedureUid).ToArray())
            {
                detail.Delete();
            }
        }
    }
}
