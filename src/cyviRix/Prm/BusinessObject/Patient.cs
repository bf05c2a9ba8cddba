using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A person as a patient of the practice; the patient's uid is the person's.
    /// </summary>
    public class Patient : EntityObject
    {
        public Guid PersonUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The patient's uid (the uid of its person).
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
        }

        /// <summary>
        /// The patient's person (same uid).
        /// </summary>
        public Person Person
        {
            get { return GetRelatedObject<Person>("PatientUid"); }
        }

        /// <summary>
        /// Counts the service for the patient's health maintenance rules.
        /// </summary>
        public void AddPatientHMRuleDetail(VisitProcedure visitProcedure)
        {
            PatientHMRuleDetail detail = Context.CreateObject<PatientHMRuleDetail>();
            detail.PatientUid = PatientUid;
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
