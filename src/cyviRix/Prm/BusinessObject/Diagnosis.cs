using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A diagnosis (ICD-10 code).
    /// </summary>
    public class Diagnosis : EntityObject
    {
        /// <summary>
        /// The ICD-10 code.
        /// </summary>
        public string Icd10Code
        {
            get { return GetColumnValue<string>("Icd10Code"); }
        }

        /// <summary>
        /// The description.
        /// </summary>
        public string Description
        {
            get { return GetColumnValue<string>("Description"); }
        }

        /// <summary>
        /// The code and description as shown.
        /// </summary>
        public string FullDescription
        {
            get { return GetColumnValue<string>("FullDescription"); }
        }
    }
}
