using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A questionnaire given to a patient.
    /// </summary>
    public class RelSurveyPatient : EntityObject
    {
        /// <summary>
        /// The entry's uid.
        /// </summary>
        public Guid RelSurveyPatientUid
        {
            get { return GetColumnValue<Guid>("RelSurveyPatientUid"); }
        }

        /// <summary>
        /// The patient.
        /// </summary>
        public Guid PatientUid
        {
            get { return GetColumnValue<Guid>("PatientUid"); }
            set { SetColumnValue("PatientUid", value); }
        }

        /// <summary>
        /// The questionnaire.
        /// </summary>
        public Guid SurveyUid
        {
            get { return GetColumnValue<Guid>("SurveyUid"); }
            set { SetColumnValue("SurveyUid", value); }
        }

        /// <summary>
        /// The questionnaire.
        /// </summary>
        public ListSurvey Survey
        {
            get { return GetRelatedObject<ListSurvey>("SurveyUid"); }
        }

        /// <summary>
        /// True when the patient answers it once.
        /// </summary>
        public bool OneTime
        {
            get { return GetColumnValue<bool>("OneTime"); }
            set { SetColumnValue("OneTime", value); }
        }
    }
}
