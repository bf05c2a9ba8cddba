using System;
using System.Collections.Generic;
using System.Linq;
using cyviRix.Prm.Client.Interfaces;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject.NonEntityObjects.ProblemDiagnosis
{
    /// <summary>
    /// The problems and diagnoses of a patient's history as a visit sees them.
    /// </summary>
    public class PatientProblemDiagnosisUtility
    {
        private readonly Guid patientUid;
        private readonly ObjectContext objectContext;

        /// <summary>The history of <paramref name="patientUid"/> for the visit, read in <paramref name="objectContext"/>.</summary>
        public PatientProblemDiagnosisUtility(Guid patientUid, Guid visitUid, DateTime visitDate, ObjectContext objectContext, IFNCParent fncParent)
        {
            this.patientUid = patientUid;
            this.objectContext = objectContext;
        }

        /// <summary>The patient's problems and diagnoses the criteria let through on <paramref name="date"/>, by name.</summary>
        public IEnumerable<PatientProblemDiagnosisHistory> GetCurrentListWithFilter(PatientMedicalHxFilterCriteria criteria, NeoDate date)
        {
            string qualifier = "PatientUid = {0}" + (criteria.ShowOnlyActive ? " and ActiveDate <= {1} and (InactiveDate = null or InactiveDate > {1})" : "");
            return objectContext.GetObjects<PatientProblemDiagnosisHistory>(new FetchSpecification(typeof(PatientProblemDiagnosisHistory))
            {
                Qualifier = Qualifier.Format(qualifier, patientUid, date.Value),
            }).OrderBy(h => h.Name).ToList();
        }
    }
}
