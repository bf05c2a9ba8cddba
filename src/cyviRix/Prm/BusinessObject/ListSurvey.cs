using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A questionnaire.
    /// </summary>
    public class ListSurvey : EntityObject
    {
        /// <summary>
        /// The questionnaire's uid.
        /// </summary>
        public Guid SurveyUid
        {
            get { return GetColumnValue<Guid>("SurveyUid"); }
        }

        /// <summary>
        /// The questionnaire's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }
    }
}
